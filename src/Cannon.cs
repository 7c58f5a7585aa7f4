/*
 * Drives a turret that picks the nearest active enemy, keeps it only if it lies inside a flat
 * wedge in front of the turret, and then aims and fires at it. Awake attaches the gunfire effect,
 * laser and Shooter under the RightHand child, finds the turret part, and then loads weapon stats
 * from the item table through CreateWeapon. A caller steps the cannon through ChangeCannonState.
 * S_Scan refreshes m_scanTarget, and S_Aim and S_Fire act only while that field is non-null, so a
 * scan has to come before them.
 */
using System;
using System.Collections.Generic;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class Cannon : MonoBehaviour
{
	public Transform m_transform;

	public Transform m_CannonTransform;

	public Transform m_Turrettransform;

	public Transform m_Targettransform;

	public Transform m_scanTarget;

	public Vector3 m_ScanLimitUD;

	public Vector3 m_ScanLimitLF;

	public float m_CurScanAngle;

	private GameDefine.CannonState m_state;

	private bool m_IsScanTurret = true;

	private int m_ScanDir = 1;

	public List<Transform> m_AllTargets = new List<Transform>();

	public bool m_IsCheckedtarget;

	private float m_atkAngle;

	private float m_atkDis;

	private Shooter m_shooter;

	private WeaponData m_weaponData;

	private bool m_loaded;

	private LaserOwer m_laserOwner;

	private RightHand m_rhand;

	private ItemUseData m_itemData;

	private int m_cannonType;

	private static string DEFAULT_ITEMID = "801";

	public bool Loaded
	{
		get
		{
			return this.m_loaded;
		}
		set
		{
			this.m_loaded = value;
		}
	}

	public WeaponData WeaponData
	{
		get
		{
			return this.m_weaponData;
		}
		set
		{
			this.m_weaponData = value;
		}
	}

	public ItemUseData ItemData
	{
		get
		{
			return this.m_itemData;
		}
		set
		{
			this.m_itemData = value;
		}
	}

	public int CannonType
	{
		get
		{
			return this.m_cannonType;
		}
		set
		{
			this.m_cannonType = value;
		}
	}

	private void Awake()
	{
		this.m_transform = base.transform;
		// The GameObject layer doubles as the cannon type; CannonScan compares it with
		// Layers.Enemy and Layers.Police to choose the opposing side.
		this.m_cannonType = base.gameObject.layer;
		this.m_rhand = base.GetComponentInChildren<RightHand>();
		// Only a cannon with a RightHand child gets a gunfire effect, laser and Shooter;
		// CreateWeapon and SetNewWeapon test the same condition before touching m_weaponData and
		// m_shooter.
		if (this.m_rhand)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate((UnityEngine.Object)Resources.Load("effect/ef_gunfire"), this.m_rhand.transform.position, this.m_rhand.transform.rotation) as GameObject;
			gameObject.transform.SetParent(this.m_rhand.transform);
			gameObject.transform.localPosition = new Vector3(0f, -0.679f, 0.09f);
			gameObject.transform.localRotation = Quaternion.Euler(new Vector3(90f, 0f, 0f));
			gameObject.transform.localScale = Vector3.one;
			this.m_laserOwner = gameObject.GetComponentInChildren<LaserOwer>();
			this.m_shooter = base.GetComponentInChildren<Shooter>();
		}
		this.m_CannonTransform = base.transform;
		this.m_Turrettransform = this.m_CannonTransform.Find("m010_cannon/up");
		this.m_Targettransform = null;
		// CreateWeapon must come after the block above, because it hands m_laserOwner's transform
		// to CreateLaser.
		this.SetBehavior();
		this.CreateWeapon();
	}

	private void CreateWeapon()
	{
		this.m_loaded = true;
		this.m_itemData = new ItemUseData();
		this.m_itemData.LoadDataById(Cannon.DEFAULT_ITEMID);
		// m_atkAngle is the full width of the firing wedge and m_atkDis its length;
		// CheckTargetInTriangleArea splits the angle in half on each side of the barrel axis.
		this.m_atkAngle = item_use.Instance().getFloatById(this.m_itemData.Item_ID, "atk_angle");
		this.m_atkDis = item_use.Instance().getFloatById(this.m_itemData.Item_ID, "item_range");
		if (this.m_rhand)
		{
			this.m_weaponData = new WeaponData();
			this.m_weaponData.LoadDataById(item_use.Instance().getById(this.m_itemData.Item_ID.ToString(), "shot_wpn"));
			this.m_shooter.SetWeaponData(this);
			this.m_weaponData.CreateLaser(base.gameObject, this.m_laserOwner.transform);
		}
	}

	/// <summary>
	/// Reloads the existing m_itemData and m_weaponData objects instead of creating new ones, so
	/// CreateWeapon, which runs from Awake, has to have run first.
	/// </summary>
	public void SetNewWeapon(string itemId)
	{
		this.m_loaded = true;
		this.m_itemData.LoadDataById(itemId);
		this.m_atkAngle = item_use.Instance().getFloatById(this.m_itemData.Item_ID, "atk_angle");
		this.m_atkDis = item_use.Instance().getFloatById(this.m_itemData.Item_ID, "item_range");
		if (this.m_rhand)
		{
			this.m_weaponData.LoadDataById(item_use.Instance().getById(this.m_itemData.Item_ID.ToString(), "shot_wpn"));
			this.m_shooter.SetWeaponData(this);
		}
	}

	private void SetBehavior()
	{
	}

	public void ChangeCannonState(GameDefine.CannonState _state)
	{
		switch (_state)
		{
		case GameDefine.CannonState.S_Scan:
			// Scanning is switched off before UpdateTurret runs, so this call only picks a target
			// and checks its range; the turret keeps its current yaw.
			this.m_IsScanTurret = false;
			this.m_scanTarget = this.UpdateTurret();
			break;
		case GameDefine.CannonState.S_Fire:
			// Fires only at a target that the last S_Scan accepted; a null result from that scan
			// skips firing.
			if (this.m_scanTarget != null)
			{
				this.m_shooter.Fire();
				this.m_shooter.ShowEffect(0);
			}
			break;
		case GameDefine.CannonState.S_Aim:
			if (this.m_scanTarget != null)
			{
				this.AimToTarget(this.m_scanTarget.position);
			}
			break;
		case GameDefine.CannonState.S_Lock:
			this.m_IsScanTurret = false;
			break;
		}
	}

	public void SetIsScan(bool _value)
	{
		this.m_IsScanTurret = _value;
	}

	/// <summary>
	/// Reads any integer column of the current item's row, looked up by column name.
	/// </summary>
	public int getValueByName(string name)
	{
		return item_use.Instance().getIntById(this.m_itemData.Item_ID, name);
	}

	/// <summary>
	/// True when the list last filled by GetScanTarget still has entries; CannonScan removes
	/// entries as colliders leave its trigger.
	/// </summary>
	public bool GetCheckResoult()
	{
		return this.m_AllTargets.Count > 0;
	}

	private Transform UpdateTurret()
	{
		if (this.m_IsScanTurret)
		{
			// Each sweep step moves one degree in m_ScanDir, with m_ScanLimitLF.x as the lowest
			// and .y as the highest yaw. Example: with limits 150 and 210 and yaw 210 moving +1,
			// the angle becomes 211, the direction flips to -1, the clamp gives 210, and the next
			// call gives 209.
			this.m_CurScanAngle = 1f * (float)this.m_ScanDir + this.m_Turrettransform.localRotation.eulerAngles.y;
			if (this.m_CurScanAngle > this.m_ScanLimitLF.y || this.m_CurScanAngle < this.m_ScanLimitLF.x)
			{
				this.m_ScanDir *= -1;
			}
			this.m_CurScanAngle = Mathf.Clamp(this.m_CurScanAngle, this.m_ScanLimitLF.x, this.m_ScanLimitLF.y);
			this.m_Turrettransform.localRotation = Quaternion.Euler(this.m_Turrettransform.localRotation.eulerAngles.x, this.m_CurScanAngle, this.m_Turrettransform.localRotation.eulerAngles.z);
		}
		this.m_Targettransform = this.GetScanTarget();
		// The nearest enemy is dropped if it lies outside the attack wedge, so the result is
		// either an in-range target or null.
		if (this.m_Targettransform != null && !this.CheckTargetInTriangleArea(this.m_Turrettransform, this.m_Targettransform.position, this.m_atkAngle, this.m_atkDis))
		{
			this.m_Targettransform = null;
		}
		return this.m_Targettransform;
	}

	public Transform GetScanTarget()
	{
		// Replaces m_AllTargets with the manager's current list every call, so removals made by
		// CannonScan last only until the next scan.
		this.m_AllTargets = EnemyBornManager.Instance.GetActiveEnemys();
		int num = 0;
		// Index 0 is returned unless a non-null entry nearer than 10000 units is found; each
		// nearer entry replaces the best index and distance.
		float num2 = 10000f;
		float num3 = 0f;
		if (this.m_AllTargets.Count > 0)
		{
			for (int i = 0; i < this.m_AllTargets.Count; i++)
			{
				if (this.m_AllTargets[i] != null)
				{
					num3 = Vector3.Distance(this.m_transform.position, this.m_AllTargets[i].transform.position);
					if (num3 < num2)
					{
						num = i;
						num2 = num3;
					}
				}
			}
			return this.m_AllTargets[num].transform;
		}
		return null;
	}

	private void StartStopScan(bool _value)
	{
		this.m_IsScanTurret = _value;
	}

	private void BackToNormal()
	{
		// Resets the turret to local yaw 180 with no pitch or roll.
		this.m_Turrettransform.localRotation = Quaternion.Euler(0f, 180f, 0f);
	}

	public void AimToTarget(Vector3 _target)
	{
		this.m_Turrettransform.LookAt(_target);
		// LookAt turns the forward axis toward the target; pitching by -90 then points the local
		// down axis there, which is the axis the wedge check treats as the barrel.
		this.m_Turrettransform.Rotate(-90f, 0f, 0f);
	}

	private bool CheckTargetInTriangleArea(Transform _self, Vector3 _target, float _angle, float _distance)
	{
		// Three rays of length _distance along the down axis, at the centre yaw and at plus and
		// minus half the angle, give two triangles that share the centre ray. Example: angle 60
		// and distance 10 give edges at ±30 degrees, and the area between each edge tip and the
		// centre tip is excluded.
		Vector3 vector = _self.position + _self.rotation * Vector3.down * _distance;
		// Debug.DrawLine only shows the wedge in the editor's Scene view; it has no effect on the
		// result.
		Debug.DrawLine(_self.position, vector, Color.red);
		Quaternion rotation = Quaternion.Euler(_self.rotation.eulerAngles.x, _self.rotation.eulerAngles.y - _angle / 2f, _self.rotation.eulerAngles.z);
		Quaternion rotation2 = Quaternion.Euler(_self.rotation.eulerAngles.x, _self.rotation.eulerAngles.y + _angle / 2f, _self.rotation.eulerAngles.z);
		Vector3 vector2 = _self.position + rotation * Vector3.down * _distance;
		Vector3 vector3 = _self.position + rotation2 * Vector3.down * _distance;
		Debug.DrawLine(_self.position, vector2, Color.red);
		Debug.DrawLine(_self.position, vector3, Color.red);
		Debug.DrawLine(vector, vector2, Color.red);
		Debug.DrawLine(vector, vector3, Color.red);
		return this.CheckPointInTriangle(_target, _self.position, vector, vector3) || this.CheckPointInTriangle(_target, _self.position, vector2, vector);
	}

	private bool CheckPointInTriangle(Vector3 _target, Vector3 _P0, Vector3 _P1, Vector3 _P2)
	{
		// Height is dropped and the test runs in the XZ plane, so targets above or below the
		// turret still count if their ground position falls inside.
		Vector2 vTarget = new Vector2(_target.x, _target.z);
		Vector2 v = new Vector2(_P0.x, _P0.z);
		Vector2 v2 = new Vector2(_P1.x, _P1.z);
		Vector2 v3 = new Vector2(_P2.x, _P2.z);
		return GameCommomHandle.GetInstance().CheckPointInTriangle(vTarget, v, v2, v3);
	}

	private float triangleArea(float v0x, float v0y, float v1x, float v1y, float v2x, float v2y)
	{
		// Half the absolute shoelace sum. Example: (0,0), (2,0) and (0,2) give |4| / 2 = 2.
		return Mathf.Abs((v0x * v1y + v1x * v2y + v2x * v0y - v1x * v0y - v2x * v1y - v0x * v2y) / 2f);
	}
}
