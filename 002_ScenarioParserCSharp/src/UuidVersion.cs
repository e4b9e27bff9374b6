namespace ScenarioParser
{
    /// <summary>
    /// 生成される UUID のバージョン
    /// </summary>
    public enum UuidVersion
    {
        Version4,
        Version5,
    }
}
