/*
 * Polls the saved deep-link queue for a few seconds each time the app starts or resumes, decodes
 * each entry, and turns a valid coupon into a gift drone. Start and the resume branch of
 * OnApplicationPause both call CheckDeeplink, which starts the DeeplinkChecker coroutine. That
 * coroutine dequeues one entry per pass and decodes it with Decryption, which calls ConvertChar
 * for each character. It then checks the four '+'-separated fields, records the event code and
 * calls CreateDeeplinkGiftDrone. m_currentTime is the one time budget, shared by every running
 * checker.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TZDeeplinkGiftController : MonoBehaviour
{
	/// <summary>
	/// Seconds counted for the polling window; DeeplinkChecker stops once this reaches 5.
	/// </summary>
	private float m_currentTime;
	/// <summary>
	/// Holds the last coroutine started, and is only used to tell that a checker has been started
	/// before.
	/// </summary>
	private Coroutine m_coroutine;

	/// <summary>
	/// Values follow declaration order, so identifier 0 is Enzyme, 1 is Gold and 2 is Crystal.
	/// </summary>
	private enum DeeplinkGiftType
	{
		Enzyme,
		Gold,
		Crystal
	}

	private void Start()
	{
		CheckDeeplink();
	}

	private void OnApplicationPause(bool pause)
	{
		if (!pause)
		{
			CheckDeeplink();
		}
	}

	private void CheckDeeplink()
	{
		// A new checker is started even when one exists, and resetting the shared counter also
		// extends any earlier checker still looping, since all of them read and add to
		// m_currentTime.
		if (m_coroutine != null)
			m_currentTime = 0;

		m_coroutine = StartCoroutine(DeeplinkChecker());
	}

	private IEnumerator DeeplinkChecker()
	{
		m_currentTime = 0;
		// Each pass adds the frame's deltaTime plus 0.5 before waiting half a second, so with a
		// frame time near 0.016 the counter passes 5 after about ten passes.
		while (m_currentTime < 5)
		{
			m_currentTime += Time.deltaTime;
			string deeplinkData = string.Empty;

			// At most one entry is taken per pass, and an entry that fails any check below has
			// already been dequeued and is dropped. An empty queue leaves an empty string, which
			// decodes to an empty string and fails the four-field check.
			if (BlSingleton<GameSaveDataManager>.Instance.eventReward.deepLinkData.Count > 0)
				deeplinkData = BlSingleton<GameSaveDataManager>.Instance.eventReward.deepLinkData.Dequeue();

			deeplinkData = Decryption(deeplinkData);

			// A valid decoded entry has the form "Coupon+id+value+eventCode".
			string[] dataArray = deeplinkData.Split('+');

			if (dataArray.Length != 4)
			{
				m_currentTime += 0.5f;
				yield return new WaitForSeconds(0.5f);
				continue;
			}

			if (dataArray[0].CompareTo("Coupon") != 0)
			{
				m_currentTime += 0.5f;
				yield return new WaitForSeconds(0.5f);
				continue;
			}

			int id = dataArray[1].ToInt32();
			int value = dataArray[2].ToInt32();

			string eventCode = dataArray[3];

			// Zero or negative amounts are skipped, as is any entry whose code CheckEventCode
			// returns true for; a new code is stored with Add before the drone is requested.
			if (value <= 0 || BlSingleton<GameSaveDataManager>.Instance.eventReward.CheckEventCode(eventCode))
			{
				m_currentTime += 0.5f;
				yield return new WaitForSeconds(0.5f);
				continue;
			}

			BlSingleton<GameSaveDataManager>.Instance.eventReward.Add(eventCode);
			CreateDeeplinkGiftDrone(id, value);

			m_currentTime += 0.5f;
			yield return new WaitForSeconds(0.5f);
		}
	}
	private void CreateDeeplinkGiftDrone(int identifier, int value)
	{
		// Identifiers outside 0 to 2 match no case, so nothing is created.
		DeeplinkGiftType type = (DeeplinkGiftType)identifier;

		switch (type)
		{
			case DeeplinkGiftType.Enzyme:
			{
				double baseValue = 0;
				int expValue = 0;

				// 현재 티어와 웨이브의 에너지 양 
				double currentEnzymeValue = BlSingleton<ZombieDataTableStage>.Instance.TotalEnzymeReward((int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier, (int)BlSingleton<GameSaveDataManager>.Instance.stage.currentWave);

				// The Enzyme gift is value times the total enzyme reward of the current tier and
				// wave, split into a base and an exponent for the drone request.
				currentEnzymeValue *= value;

				CurrencyHelper.GetTotalCurrencyToExponential(currentEnzymeValue, out baseValue, out expValue);

				BlSingletonMonoBehaviourObject<DroneManager>.Instance.RequestDeeplinkGiftDrones(DroneController.Present.Enzyme, (float)baseValue, expValue);
			}
			break;
			case DeeplinkGiftType.Gold:
			{
				double baseValue = 0;
				int expValue = 0;

				// 현재 탭당 생산되는 골드
				double currentGoldValue = VelmeTo.BlSingletonNoneObject<UIMineManager>.Instance.generateTotalGoldPerTap;

				// The Gold gift is value times the current gold per tap, split the same way.
				currentGoldValue *= value;

				CurrencyHelper.GetTotalCurrencyToExponential(currentGoldValue, out baseValue, out expValue);

				BlSingletonMonoBehaviourObject<DroneManager>.Instance.RequestDeeplinkGiftDrones(DroneController.Present.Gold, (float)baseValue, expValue);
			}
			break;
			case DeeplinkGiftType.Crystal:
			{
				// Crystal gifts use value itself as the amount, with exponent 0.
				double baseValue = value;

				BlSingletonMonoBehaviourObject<DroneManager>.Instance.RequestDeeplinkGiftDrones(DroneController.Present.Crystal, (float)baseValue, 0);
			}
			break;
		}
	}

	/// <summary>
	/// Undoes the encoding in four steps: swap neighbouring pairs, reverse the array, swap the two
	/// halves, then map each character with ConvertChar. For example the letters "abcdef" become
	/// "badcfe", then "efcdab", then "dabefc" before mapping. With an odd length the pair swap and
	/// the half swap both leave the last position untouched.
	/// </summary>
	private string Decryption(string data)
	{
		char[] chars = data.ToCharArray();
		int charLength = chars.Length;

		// 좌우 swap
		for (int i = 0; i < charLength - 1; i = i + 2)
		{
			int j = i + 1;
			char temp = chars[i];
			chars[i] = chars[j];
			chars[j] = temp;
		}

		// 배열을 뒤집는 코드
		for (int i = 0; i < charLength / 2; i++)
		{
			int j = charLength - (i + 1);
			char temp = chars[i];
			chars[i] = chars[j];
			chars[j] = temp;
		}

		// 반으로 나누어 앞뒤 자리를 바꾸는 코드
		for (int i = 0; i < charLength / 2; i++)
		{
			int j = charLength / 2 + i;
			char temp = chars[i];
			chars[i] = chars[j];
			chars[j] = temp;
		}

		for (int i = 0; i < charLength; i++)
		{
			int value = ConvertChar(Convert.ToInt32(chars[i]));

			// A mapped code of 0 or below, or 255 and above, makes the whole result empty, and the
			// caller then rejects it at the field-count check.
			if (value <= 0 || value >= 255)
				return string.Empty;

			chars[i] = Convert.ToChar(value);
		}

		return new string(chars);
	}

	/// <summary>
	/// Mirrors each range onto itself and leaves other codes alone: '0' (48) becomes '9' (57), 'A'
	/// becomes 'Z', 'b' becomes 'y'. A mirrored value stays inside its own range, so the later
	/// range checks do not change it again.
	/// </summary>
	private int ConvertChar(int charValue)
	{
		// 숫자 변경
		if (charValue >= 48 && charValue <= 57)
			charValue = 48 + Mathf.Abs(57 - charValue);

		// 영어 대문자 변경
		if (charValue >= 65 && charValue <= 90)
			charValue = 65 + Mathf.Abs(90 - charValue);

		// 영어 소문자 변경
		if (charValue >= 97 && charValue <= 122)
			charValue = 97 + Mathf.Abs(122 - charValue);

		// '+' and '!' trade places, so the '+' field separators appear as '!' in the encoded text.
		if (charValue == 43)
			charValue = 33;
		else if (charValue == 33)
			charValue = 43;

		return charValue;
	}
}
