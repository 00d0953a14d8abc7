/*
 * Plays a one-second pooled tap effect made of a Fire sprite that drifts and fades and a Ring
 * sprite that grows and fades. The pool manager wakes an instance through
 * AwakeFromGameObjectMemoryPool, which calls Reset to restore transforms, opacity, timer and the
 * localized fire sprite; SetType then picks which child sprites show. OnUpdate advances the timer
 * and returns the object to the pool once the time is up.
 */
using UnityEngine;

public class TapEffectController : BlMonoBehaviourObject, BlGameObjectMemoryPoolInterface
{
    public enum Type
    {
        FireAndRing,
        Ring,
        Fire,
    }

    private Type type;

    private GameObject objectSpriteFire;
    private GameObject objectSpriteRing;
    private float playTime;
    /// <summary>
    /// Cleared by Reset so the next update recomputes the drift direction from the new random tilt.
    /// </summary>
    private bool targetIsSet;
    private Vector3 fireMoveTargetPosition;
    private SpriteRenderer spriteFireRenderer;
    private SpriteRenderer spriteRingRenderer;

    private Transform _transform;
    public Transform tapTransform
    {
        get
        {
            if(_transform == null)
            {
                _transform = GetComponent<Transform>();
            }
            return _transform;
        }
    }

    public static string Name()
    {
        return "TapEffectController";
    }

    /// <summary>
    /// Expects child objects named Fire and Ring. The fire sprite is swapped for the one matching
    /// the current language; if that resource fails to load, the prefab's sprite stays.
    /// </summary>
    protected override void OnAwake()
    {
        objectSpriteFire = transform.Find("Fire").gameObject;
        objectSpriteRing = transform.Find("Ring").gameObject;

        spriteFireRenderer = objectSpriteFire.GetComponent<SpriteRenderer>();
        spriteRingRenderer = objectSpriteRing.GetComponent<SpriteRenderer>();

        string curLanguage = LocalizeImage.GetCurLanguage();
        string fileNameFire = "Scene/LocalizeImg/text_fire_" + LocalizeImage.LanguageMap[curLanguage];
        Sprite newSpriteFire = Resources.Load<Sprite>(fileNameFire);
        if(newSpriteFire != null)
        {
            spriteFireRenderer.sprite = newSpriteFire;
        }
    }

    /// <summary>
    /// Does nothing until OnAwake has found the children. The integer Random.Range gives a tilt of
    /// -10 to 9 degrees, which OnUpdate turns into the fire drift direction. The localized sprite
    /// is reloaded so a language change since the last use shows up.
    /// </summary>
    public void Reset()
    {
        if(objectSpriteFire != null)
        {
            objectSpriteFire.transform.Initialize();
            objectSpriteFire.transform.localRotation = Quaternion.Euler(0f, 0f, Random.Range(-10, +10));
            spriteFireRenderer.color = BlColorHelper.Create(1f, 1f, 1f, 1f);

            objectSpriteRing.transform.Initialize();
            spriteRingRenderer.color = BlColorHelper.Create(1f, 1f, 1f, 1f);

            playTime = 0f;
            targetIsSet = false;

            string curLanguage = LocalizeImage.GetCurLanguage();
            string fileNameFire = "Scene/LocalizeImg/text_fire_" + LocalizeImage.LanguageMap[curLanguage];
            Sprite newSpriteFire = Resources.Load<Sprite>(fileNameFire);
            if(newSpriteFire != null)
            {
                spriteFireRenderer.sprite = newSpriteFire;
            }
        }
    }

    protected override void OnStart()
    {
        Reset();
    }

    public void AwakeFromGameObjectMemoryPool()
    {
        Reset();
    }

    private float TotalPlayTime()
    {
        return 1f;
    }
 

    public void ReturnMemory()
    {
        BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(gameObject);
    }

    /// <summary>
    /// Only the children made active here are animated in OnUpdate, which reads the stored type
    /// every frame.
    /// </summary>
    public void SetType(Type type)
    {
        this.type = type;
        switch(type)
        {
            case Type.FireAndRing:
                {
                    objectSpriteFire.SetActive(true);
                    objectSpriteRing.SetActive(true);
                }
                break;
            case Type.Ring:
                {
                    objectSpriteFire.SetActive(false);
                    objectSpriteRing.SetActive(true);
                }
                break;
            case Type.Fire:
                {
                    objectSpriteFire.SetActive(true);
                    objectSpriteRing.SetActive(false);
                }
                break;
        }
    }

    /// <summary>
    /// The timer check comes before drawing, so the frame that reaches one second returns the
    /// object instead of drawing. The fire moves along the tilt direction scaled by progress and
    /// the ring scales to 1 + progress; with progress 0.5 the ring is at scale 1.5 and both sprites
    /// are at half opacity.
    /// </summary>
    protected override void OnUpdate()
    {
        if (targetIsSet == false)
        {
            targetIsSet = true;
            fireMoveTargetPosition = BlMath.DirectionVector2D(objectSpriteFire.transform.localRotation);
        }

        playTime += BlMonoBehaviourObjectManager.deltaTime;
        if(playTime >= TotalPlayTime())
        {
            ReturnMemory();
            return;
        }

        float progress = BlMath.ProgressWithSin(90f, playTime / TotalPlayTime());

        if(type == Type.FireAndRing || type == Type.Fire)
        {
            objectSpriteFire.transform.localPosition = fireMoveTargetPosition * progress;
            spriteFireRenderer.color = BlColorHelper.Create(1f, 1f, 1f, 1f - progress);
        }


        if(type == Type.FireAndRing || type == Type.Ring)
        {
            float ringScale = 1f + progress;
            objectSpriteRing.transform.localScale = BlVector3Helper.Create(ringScale, ringScale, ringScale);
            spriteRingRenderer.color = BlColorHelper.Create(1f, 1f, 1f, 1f - progress);
        }
    }

}
