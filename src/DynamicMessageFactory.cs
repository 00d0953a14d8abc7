/// <summary>
/// Turns a message type and a loose argument array into a DynamicMessageData ready to display.
/// BuildMessageData switches on the type and delegates to one private builder. Each builder fills
/// every field of its out parameter: status Ready, its own type, a localized message and the shared
/// showing time. Most builders look up a string-table entry, format it with the arguments and wrap
/// it with the Mid_B font size. Types without a case fall back to an Unknown placeholder.
/// </summary>
public class DynamicMessageFactory
{
	/// <summary>
	/// Display duration given to every message; the controller compares its accumulated deltaTime
	/// against it.
	/// </summary>
	const float messageShowingTime = 2.0f;

	public DynamicMessageFactory()
	{
	}

	public DynamicMessageData BuildMessageData(DynamicMessageType type, object[] data) {
		// This value is always replaced, because each builder takes it as an out parameter and
		// must assign it.
		DynamicMessageData messageData = new DynamicMessageData();

		// The argument layout depends on the type. Enzyme and gold types expect a boxed double
		// followed by a boxed int; crystal and like types expect one boxed int; Drone_Buff expects
		// a boxed DroneController.Present; AchievementTrophy reads nothing.
		switch (type) {
		case DynamicMessageType.Drone_Enzyme:
			BuildDroneEnzymeMessageData(out messageData, data);
			break;
		case DynamicMessageType.Drone_Gold:
			BuildDroneGoldMessageData(out messageData, data);
			break;
		case DynamicMessageType.Drone_Crystal:
			BuildDroneCrystalMessageData(out messageData, data);
			break;
		case DynamicMessageType.Deeplink_Enzyme:
			BuildRewardEnzymeMessageData(out messageData, data);
			break;
		case DynamicMessageType.Deeplink_Gold:
			BuildRewardGoldMessageData(out messageData, data);
			break;
		case DynamicMessageType.Deeplink_Crystal:
			BuildRewardCrystalMessageData(out messageData, data);
			break;
		case DynamicMessageType.OfflineEnzyme:
			BuildOfflineEnzymeMessageData(out messageData, data);
			break;
		case DynamicMessageType.OfflineGold:
			BuildOfflineGoldMessageData(out messageData, data);
			break;
		case DynamicMessageType.LikeReward:
			BuildLikeRewardMessageData(out messageData, data);
			break;
		case DynamicMessageType.AchievementTrophy:
			BuildAchievementTrophyMessageData(out messageData, data);
			break;
		case DynamicMessageType.Gift_Enzyme:
			BuildGiftEnzymeMessageData(out messageData, data);
			break;
		case DynamicMessageType.Gift_Gold:
			BuildGiftGoldMessageData(out messageData, data);
			break;
		case DynamicMessageType.Gift_Crystal:
			BuildGiftCrystalMessageData(out messageData, data);
			break;
		case DynamicMessageType.Drone_Buff:
			BuildDroneBuffMessageData(out messageData, data);
			break;
		// Any type without its own case, Unknown included, becomes the placeholder message.
		default:
			BuildDefaultMessageData(out messageData, data);
			break;
		}

		return messageData;
	}

	private void BuildDefaultMessageData(out DynamicMessageData messageData, object[] data) {
		messageData.status = DynamicMessageStatus.Ready;
		messageData.type = DynamicMessageType.Unknown;
		// This literal bypasses both the string table and the font sizing.
		messageData.message = "Unknown Message";
		messageData.showingTime = messageShowingTime;
	}

	private void BuildDroneEnzymeMessageData(out DynamicMessageData messageData, object[] data) {
		messageData.status = DynamicMessageStatus.Ready;
		messageData.type = DynamicMessageType.Drone_Enzyme;

		// Unboxing needs the exact boxed type: an int in data[0] throws InvalidCastException, and
		// a shorter array throws IndexOutOfRangeException.
		double value = (double)data[0];
		int digit  = (int)data[1];

		// Drone amounts first pass through CurrencyHelper.GetExponentialCurrencyToTotal and then
		// the one-argument ValueToStringWithExponent. The deeplink, offline and gift builders
		// instead pass value and digit straight to the two-argument overload.
		string format = string.Format(BlSingleton<StringDataTable>.Instance.Get("Dyn001"), BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(CurrencyHelper.GetExponentialCurrencyToTotal(value, digit)));
		messageData.message = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, format);
		messageData.showingTime = messageShowingTime;
	}

	private void BuildDroneGoldMessageData(out DynamicMessageData messageData, object[] data) {
		messageData.status = DynamicMessageStatus.Ready;
		messageData.type = DynamicMessageType.Drone_Gold;

		double value = (double)data[0];
		int digit = (int)data[1];

		// Same conversion as the drone enzyme builder, but with the Dyn002 text.
		string format = string.Format(BlSingleton<StringDataTable>.Instance.Get("Dyn002"), BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(CurrencyHelper.GetExponentialCurrencyToTotal(value, digit)));
		messageData.message = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, format);
		messageData.showingTime = messageShowingTime;
	}

	private void BuildDroneCrystalMessageData(out DynamicMessageData messageData, object[] data) {
		messageData.status = DynamicMessageStatus.Ready;
		messageData.type = DynamicMessageType.Drone_Crystal;

		// The crystal count is a plain int and is formatted with no exponent handling.
		string format = string.Format(BlSingleton<StringDataTable>.Instance.Get("Dyn003"), (int)data[0]);
		messageData.message = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, format);
		messageData.showingTime = messageShowingTime;
	}

	private void BuildRewardEnzymeMessageData(out DynamicMessageData messageData, object[] data) {
		messageData.status = DynamicMessageStatus.Ready;
		messageData.type = DynamicMessageType.Deeplink_Enzyme;

		// Value and digit go directly to the two-argument ValueToStringWithExponent, with no
		// CurrencyHelper step.
		string format = string.Format(BlSingleton<StringDataTable>.Instance.Get("Dyn004"), BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent((double)data[0], (int)data[1]));
		messageData.message = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, format);
		messageData.showingTime = messageShowingTime;
	}

	private void BuildRewardGoldMessageData(out DynamicMessageData messageData, object[] data) {
		messageData.status = DynamicMessageStatus.Ready;
		messageData.type = DynamicMessageType.Deeplink_Gold;

		string format = string.Format(BlSingleton<StringDataTable>.Instance.Get("Dyn005"), BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent((double)data[0], (int)data[1]));
		messageData.message = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, format);
		messageData.showingTime = messageShowingTime;
	}

	private void BuildRewardCrystalMessageData(out DynamicMessageData messageData, object[] data) {
		messageData.status = DynamicMessageStatus.Ready;
		messageData.type = DynamicMessageType.Deeplink_Crystal;

		string format = string.Format(BlSingleton<StringDataTable>.Instance.Get("Dyn006"), (int)data[0]);
		messageData.message = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, format);
		messageData.showingTime = messageShowingTime;
	}

	private void BuildOfflineEnzymeMessageData(out DynamicMessageData messageData, object[] data) {
		messageData.status = DynamicMessageStatus.Ready;
		messageData.type = DynamicMessageType.OfflineEnzyme;

		string format = string.Format(BlSingleton<StringDataTable>.Instance.Get("Dyn007"), BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent((double)data[0], (int)data[1]));
		messageData.message = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, format);
		messageData.showingTime = messageShowingTime;
	}

	private void BuildOfflineGoldMessageData(out DynamicMessageData messageData, object[] data) {
		messageData.status = DynamicMessageStatus.Ready;
		messageData.type = DynamicMessageType.OfflineGold;

		string format = string.Format(BlSingleton<StringDataTable>.Instance.Get("offlineGold"), BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent((double)data[0], (int)data[1]));
		messageData.message = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, format);
		messageData.showingTime = messageShowingTime;
	}

	private void BuildLikeRewardMessageData(out DynamicMessageData messageData, object[] data) {
		messageData.status = DynamicMessageStatus.Ready;
		messageData.type = DynamicMessageType.LikeReward;

		// The like count is a plain int, formatted directly.
		string format = string.Format(BlSingleton<StringDataTable>.Instance.Get("Dyn008"), (int)data[0]);
		messageData.message = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, format);
		messageData.showingTime = messageShowingTime;
	}

	private void BuildAchievementTrophyMessageData(out DynamicMessageData messageData, object[] data) {
		messageData.status = DynamicMessageStatus.Ready;
		messageData.type = DynamicMessageType.AchievementTrophy;

		// Even with no arguments, string.Format still parses the text: doubled braces collapse to
		// one, and any placeholder throws FormatException.
		string format = string.Format(BlSingleton<StringDataTable>.Instance.Get("Dyn009"));
		messageData.message = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, format);
		messageData.showingTime = messageShowingTime;
	}

	private void BuildGiftEnzymeMessageData(out DynamicMessageData messageData, object[] data) {
		messageData.status = DynamicMessageStatus.Ready;
		messageData.type = DynamicMessageType.Gift_Enzyme;

		// Same two-argument conversion as the deeplink and offline builders.
		string format = string.Format(BlSingleton<StringDataTable>.Instance.Get("Dyn010"), BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent((double)data[0], (int)data[1]));
		messageData.message = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, format);
		messageData.showingTime = messageShowingTime;
	}

	private void BuildGiftGoldMessageData(out DynamicMessageData messageData, object[] data) {
		messageData.status = DynamicMessageStatus.Ready;
		messageData.type = DynamicMessageType.Gift_Gold;

		string format = string.Format(BlSingleton<StringDataTable>.Instance.Get("Dyn011"), BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent((double)data[0], (int)data[1]));
		messageData.message = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, format);
		messageData.showingTime = messageShowingTime;
	}

	private void BuildGiftCrystalMessageData(out DynamicMessageData messageData, object[] data) {
		messageData.status = DynamicMessageStatus.Ready;
		messageData.type = DynamicMessageType.Gift_Crystal;

		// The gift crystal count is a plain int, like the other crystal messages.
		string format = string.Format(BlSingleton<StringDataTable>.Instance.Get("Dyn012"), (int)data[0]);
		messageData.message = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, format);
		messageData.showingTime = messageShowingTime;
	}

	private void BuildDroneBuffMessageData(out DynamicMessageData messageData, object[] data) {
		messageData.status = DynamicMessageStatus.Ready;
		messageData.type = DynamicMessageType.Drone_Buff;

		// Maps the buff to a string-table key of the same name; these texts are neither formatted
		// nor wrapped with SetFontSize.
		switch ((DroneController.Present)data[0])
		{
		case DroneController.Present.GenerateEnzymesWhenTapping:
			messageData.message = BlSingleton<StringDataTable>.Instance.Get("GenerateEnzymesWhenTapping");
			break;
		case DroneController.Present.IncreaseHeroPenetrationChance:
			messageData.message = BlSingleton<StringDataTable>.Instance.Get("IncreaseHeroPenetrationChance");
			break;
		case DroneController.Present.IncreaseHeroCriticalChance:
			messageData.message = BlSingleton<StringDataTable>.Instance.Get("IncreaseHeroCriticalChance");
			break;
		case DroneController.Present.IncreaseHeroAttackDamageMultiplier:
			messageData.message = BlSingleton<StringDataTable>.Instance.Get("IncreaseHeroAttackDamageMultiplier");
			break;
		// Unlisted values use the unkonwnMsg key.
		default:
			messageData.message = BlSingleton<StringDataTable>.Instance.Get("unkonwnMsg");
			break;
		}
		messageData.showingTime = messageShowingTime;
	}
}
