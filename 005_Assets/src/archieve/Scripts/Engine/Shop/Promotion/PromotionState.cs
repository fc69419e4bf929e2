/*
 * Stores a promotion's time window, type and status, and turns that into a four-field text form
 * and back. CustomDate.Now is compared against the start and end times. The promotion's settings
 * are loaded on first use and cached. Regenerate moves the window forward using those settings.
 * Serialize writes type, start, end and status, and DeSerialize takes those four fields in the
 * same order.
 */
using System;

using Obravel.Common;
using Common.Types;
using Common.Helpers;

public class PromotionState
{
	public PromotionState (ResourcesShopItemType type, int promoDurationSeconds)
	{
		Type = type;
		StartPromotionTime = CustomDate.Now; 
		// The duration is multiplied by 60. For example, 30 gives an end time of start + 1800.
		EndPromotionTime = StartPromotionTime + promoDurationSeconds * 60; 
		Status = PromotionStatus.New;
	}
	
	
	public PromotionState (ResourcesShopItemType type, int startTime, int endTime, PromotionStatus status)
	{
		this.Type = type;
		this.StartPromotionTime = startTime;
		this.EndPromotionTime = endTime;
		this.Status = status;
	}

	#region public
	public ResourcesShopItemType Type { get; private set; }
	public int StartPromotionTime { get; private set; }
	public int EndPromotionTime { get; private set; }
	public PromotionStatus Status { get; private set; }
	#endregion public
	
	#region private
	private PromotionData _promotion;	
	
	/// <summary>
	/// Loaded on first access and reused after that. Type never changes once the object is built.
	/// </summary>
	private PromotionData Promotion {
		get {
			if (_promotion == null) {
				_promotion = ResourcesHelper.GetPromotion(Type);			
			}
			return _promotion;
		}
	}
	
	#endregion private
	
	#region getters
	public bool IsOneTimePromotion {
		get  {
			return Promotion.PromotionType == PromotionType.OneTime;
		}
	}
	
	public bool IsDailyPromotion {
		get {
			return Promotion.PromotionType == PromotionType.Daily;
		}
	}
	
	public bool IsActive {
		get {
			// The window includes its start and excludes its end.
			return CustomDate.Now >= StartPromotionTime && CustomDate.Now < EndPromotionTime;
		}
	}
	
	public bool CanRegenerate {
		get {
			return Promotion.RegenerationInterval > 0;
		}
	}
	#endregion getters
	
	public void Regenerate() {
		// The interval is multiplied by 3600 and the duration by 60. For example, with interval 24
		// and duration 60 the new window is now+86400 through now+90000.
		StartPromotionTime = (int)Promotion.RegenerationInterval * 60 * 60 + CustomDate.Now;
		EndPromotionTime = StartPromotionTime + (int)Promotion.Duration * 60;
	}
	
	public void ChangeState(PromotionStatus status) {
		Status = status;
	}	
	
	public string Serialize(){
		// Status is written as its enum name, which is the form DeSerialize reads with Enum.Parse.
		return string.Format("{0},{1},{2},{3}", (byte)Type, StartPromotionTime, EndPromotionTime, Status);
	}
	
	public static PromotionState DeSerialize(string typeString, string startTimeString, string endTimeString, string statusString){
		byte idType; 
		if(!byte.TryParse(typeString, out idType)){
			return null;
		}
		
		int startTime; 
		if(!int.TryParse(startTimeString, out startTime)){
			return null;
		}
		
		int endTime; 
		if(!int.TryParse(endTimeString, out endTime)){
			return null;
		}
		
		// A bad number returns null above, but a status string that is not a valid name makes
		// Enum.Parse throw instead.
		PromotionStatus status = (PromotionStatus)Enum.Parse(typeof(PromotionStatus), statusString);
		
		return new PromotionState((ResourcesShopItemType)idType, startTime, endTime, status);
	}
}
