/// <summary>
/// A singleton, created lazily under a lock, that forwards player, weapon and item data to
/// PlayerDataManager and ignores input that is empty or has a zero ID.
/// </summary>
public class GameDataHandle
{
	private static GameDataHandle m_GameDataHandle;

	private static readonly object locker = new object();

	public static GameDataHandle GetInstance()
	{
		lock (GameDataHandle.locker)
		{
			if (GameDataHandle.m_GameDataHandle == null)
			{
				GameDataHandle.m_GameDataHandle = new GameDataHandle();
			}
		}
		return GameDataHandle.m_GameDataHandle;
	}

	public void SetPlayerData(GameDefine.P_RoleData _data)
	{
		// A UniqueID of 0 is rejected, and the stored player data is left unchanged.
		if (_data.m_UniqueID != 0L)
		{
			PlayerDataManager.GetInstance().SetPlayerData(_data);
		}
	}

	/// <summary>
	/// Does nothing with the data passed in.
	/// </summary>
	public void SavePlayerData(GameDefine.P_RoleData _data)
	{
	}

	public void SetPlayerWeaponPackageData(GameDefine.P_WeaponData[] _data)
	{
		// An empty array keeps the previous package; a null array throws on Length.
		if (_data.Length > 0)
		{
			PlayerDataManager.GetInstance().P_weaponData = _data;
		}
	}

	public void SetPlayerItemData(GameDefine.P_ItemData[] _data)
	{
		if (_data.Length > 0)
		{
			PlayerDataManager.GetInstance().P_itemData = _data;
		}
	}
}
