namespace Nightmare.DataTable
{
    /// <summary>
    /// One row of an effect sheet: the effect's id and its Resources path.
    /// </summary>
    class EnemyEffectItem
    {
        public string Id;
        public string Path;
    }
}
