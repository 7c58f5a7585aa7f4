/// <summary>
/// For ZombieExplosion damage only, schedules PreDamage through TimerUtil.InSchedule; other damage
/// types return at once.
/// </summary>
public class DamageManager {
  public void CreateDamage(DamageInfo.DamageType _damagetype, ItemUseData _item) {
    if (_damagetype != DamageInfo.DamageType.ZombieExplosion)
      return;
    TimerUtil.InSchedule(0.0f, new TimerUtil.Callback(this.PreDamage), 1f);
  }

  private void PreDamage() {
  }
}
