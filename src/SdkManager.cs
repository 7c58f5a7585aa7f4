/*
 * Singleton front for purchases. Buy reads the item's kind and price from BuyManager. On Android
 * it hands the id to UIData's buy display; elsewhere it completes at once through BuyCallBack with
 * result "1". BuyCallBack always sends the buy-state event, then a success or failure event for
 * BuyManager's current kind.
 */
using UnityEngine;

public class SdkManager
{
	public enum EN_SdkType
	{
		e_free,
		e_jiDi,
		e_egame,
		e_unipay,
		e_sdkpay
	}

	private static SdkManager m_Manager = null;

	public EN_SdkType m_type = (EN_SdkType)FunctionSwitch.SDK;

	public float m_goodPrice;

	public static bool m_isFirstPay = true;

	public bool m_isSelfSdk;

	public bool isJiDiFail;

	public static SdkManager GetInstance()
	{
		if (m_Manager == null)
		{
			m_Manager = new SdkManager();
		}
		return m_Manager;
	}

	public bool openBilling(string id, string name, string decribe, string fee)
	{
		return TitleMain.jaro.Call<bool>("openBilling", id, name, decribe, fee);
	}

	public void operatorSucceed(int feeValue)
	{
	}

	public void operatorFail()
	{
	}

	public void selfFail()
	{
	}

	public void Buy(string id, bool isRepeated = true)
	{
		BuyManager.EN_KindType kindIdByBuyId = BuyManager.GetInstance().GetKindIdByBuyId(id);
		BuyManager.KindsInfo kindsById = BuyManager.GetInstance().GetKindsById(kindIdByBuyId);
		m_goodPrice = kindsById.goodPrice;
		string text = string.Concat(kindsById.goodPrice);
		m_isSelfSdk = true;
		if (Application.platform == RuntimePlatform.Android)
		{
			UIData._Instance.buyshow(id);
		}
		else
		{
			BuyCallBack(id, "1", text, "free", "");
		}
	}

	public void BuyCallBack(string id, string result, string goodPrice, string payMethod, string returnCode)
	{
		vp_GlobalEvent.Send(EventName.BUYSTATE);
		// Only the exact string "1" counts as success.
		if ("1".Equals(result))
		{
			if (m_isFirstPay)
			{
				m_isFirstPay = false;
			}
			// Success records the item by id after clearing the static m_isFirstPay flag, which
			// all instances share.
			BuyManager.GetInstance().AddObject(id);
			vp_GlobalEvent<BuyManager.EN_KindType, EN_PAYSTATE>.Send(EventName.SDKPAYHANDLE, BuyManager.GetInstance().CurBuyKindType, EN_PAYSTATE.e_success);
		}
		else
		{
			vp_GlobalEvent<BuyManager.EN_KindType, EN_PAYSTATE>.Send(EventName.SDKPAYHANDLE, BuyManager.GetInstance().CurBuyKindType, EN_PAYSTATE.e_failed);
			// Buy always sets m_isSelfSdk, so a failure after it goes to selfFail; operatorFail
			// needs that flag false and isJiDiFail true.
			if (m_isSelfSdk)
			{
				selfFail();
			}
			else if (isJiDiFail)
			{
				operatorFail();
			}
		}
	}

	public void Exit()
	{
		TitleMain.jaro.Call("dialog_Exit");
	}

	public void MoreGame()
	{
	}
}
