/*
 * Serializable single-mode progress record for one team slot. It holds the country, clear and
 * difficulty counters, win, loss and draw tallies, spare values and a ten-entry clear array. The
 * constructor seeds a fresh record from a slot index, and compare_And_Sync merges a second copy
 * into this one so that neither loses progress.
 */
using UnityEngine;

[System.Serializable]
public class Data_SingleMode_Team {
	public StateDictionary.Player_Country Country_Type;
	public int Numbers_Clear_ThisCountry;
	public int Current_Difficult;
	public bool IsNeedCoin_ToContinue;

	public int Numbers_Win;
	public int Numbers_Lost;
	public int Numbers_Draw;

	public int Extra_Value_1;
	public int Extra_Value_2;
	public int Extra_Value_3;
	public int Extra_Value_4;
	public int Extra_Value_5;

	public int Idx_Slot = -1;
	public int Latest_Country_Slots = -1;
	public int Used_Random_Array_Idx = -1;
	public int[] Country_Clear_Slots = new int[10];

	/// <summary>
	/// For _idx 2 it sets Idx_Slot to 2, Country_Type to the enum value 3 and
	/// Country_Clear_Slots[2] to 1; an _idx outside 0–9 marks no slot.
	/// </summary>
	public Data_SingleMode_Team(int _idx) {
		Idx_Slot = _idx;
		Country_Type = (StateDictionary.Player_Country)(_idx + 1);

		for(int i = 0; i < 10; ++i) {
			if(i == _idx) {
				Country_Clear_Slots[i] = 1;
			}
		}
	}

	/// <summary>
	/// Every number keeps the larger of the two values, the country by enum order and the clear
	/// array entry by entry, so merging the same copy again changes nothing; _diff_item must be
	/// non-null with at least ten clear entries.
	/// </summary>
	public void compare_And_Sync(Data_SingleMode_Team _diff_item) {
		if(Idx_Slot < _diff_item.Idx_Slot) {
			Idx_Slot = _diff_item.Idx_Slot;
		}
		if(Country_Type < _diff_item.Country_Type) {
			Country_Type = _diff_item.Country_Type;
		}
		if(Numbers_Clear_ThisCountry < _diff_item.Numbers_Clear_ThisCountry) {
			Numbers_Clear_ThisCountry = _diff_item.Numbers_Clear_ThisCountry;
		}
		if(Current_Difficult < _diff_item.Current_Difficult) {
			Current_Difficult = _diff_item.Current_Difficult;
		}

		// The coin flag instead stays true only when both records have it true.
		IsNeedCoin_ToContinue = IsNeedCoin_ToContinue && _diff_item.IsNeedCoin_ToContinue;

		if(Latest_Country_Slots < _diff_item.Latest_Country_Slots) {
			Latest_Country_Slots = _diff_item.Latest_Country_Slots;
		}
		if(Used_Random_Array_Idx < _diff_item.Used_Random_Array_Idx) {
			Used_Random_Array_Idx = _diff_item.Used_Random_Array_Idx;
		}

		for(int i = 0; i < 10; ++i) {
			if(Country_Clear_Slots[i] < _diff_item.Country_Clear_Slots[i]) {
				Country_Clear_Slots[i] = _diff_item.Country_Clear_Slots[i];
			}
		}

		if(Numbers_Win < _diff_item.Numbers_Win) {
			Numbers_Win = _diff_item.Numbers_Win;
		}
		if(Numbers_Lost < _diff_item.Numbers_Lost) {
			Numbers_Lost = _diff_item.Numbers_Lost;
		}
		if(Numbers_Draw < _diff_item.Numbers_Draw) {
			Numbers_Draw = _diff_item.Numbers_Draw;
		}

		if(Extra_Value_1 < _diff_item.Extra_Value_1) {
			Extra_Value_1 = _diff_item.Extra_Value_1;
		}
		if(Extra_Value_2 < _diff_item.Extra_Value_2) {
			Extra_Value_2 = _diff_item.Extra_Value_2;
		}
		if(Extra_Value_3 < _diff_item.Extra_Value_3) {
			Extra_Value_3 = _diff_item.Extra_Value_3;
		}
		if(Extra_Value_4 < _diff_item.Extra_Value_4) {
			Extra_Value_4 = _diff_item.Extra_Value_4;
		}
		if(Extra_Value_5 < _diff_item.Extra_Value_5) {
			Extra_Value_5 = _diff_item.Extra_Value_5;
		}
	}
}
