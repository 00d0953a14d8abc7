/*
 * Horizontal form of InfiniteScroll that measures items and bounds on the x axis and adds or
 * removes items at either end as the view passes the content edges.
 */
namespace UnityEngine.UI
{
	[AddComponentMenu("UI/Infinite Horizontal Scroll", 51)]
	[DisallowMultipleComponent]
	public class InfiniteHorizontalScroll : InfiniteScroll
	{
		protected override float GetSize(RectTransform item)
		{
			float size = contentSpacing;
			if (m_GridLayout != null)
			{
				size += m_GridLayout.cellSize.x;
			}
			else
			{
				// Without a grid layout, each item's preferred width plus the spacing is used as
				// its size.
				size += LayoutUtility.GetPreferredWidth(item);
			}
			return size;
		}

		protected override float GetDimension(Vector2 vector)
		{
			return vector.x;
		}

		protected override Vector2 GetVector(float value)
		{
			return new Vector2(-value, 0);
		}

		protected override void Awake()
		{
			base.Awake();

			// Awake sets directionSign to 1 after the base Awake has run.
			directionSign = 1;
		}

		protected override bool UpdateItems(Bounds viewBounds, Bounds contentBounds)
		{
			bool updated = false;

			// Check if add new items at end
			if (viewBounds.max.x > contentBounds.max.x)
			{
				float size = NewItemAtEnd();
				if (size > 0)
				{
					if (threshold < size) {
						// When an added item is larger than the threshold, the threshold grows to
						// 1.1 times that item's size. For example, a 100-wide item raises it to
						// 110.
						threshold = size * 1.1f;
					}
					updated = true;
				}
			}
			// Check if remove items at end
			else if (viewBounds.max.x < contentBounds.max.x - threshold)
			{
				float size = DeleteItemAtEnd();
				if (size > 0)
				{
					updated = true;
				}
			}

			// Check if add new items at start
			if (viewBounds.min.x < contentBounds.min.x)
			{
				float size = NewItemAtStart();
				if (size > 0)
				{
					if (threshold < size) {
						threshold = size * 1.1f;
					}
					updated = true;
				}
			}
			// Check if remove items at start
			else if (viewBounds.min.x > contentBounds.min.x + threshold)
			{
				float size = DeleteItemAtStart();
				if (size > 0)
				{
					updated = true;
				}
			}

			return updated;
		}
	}
}
