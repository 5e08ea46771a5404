namespace Data
{
    /// <summary>
    /// The themes of TagsGRDefault in English, at the same positions.
    /// </summary>
    public enum TagsΕΝ
    {
        NONE,
        History,
        Art,
        War,
        Nature,
        Architecture,
        People,
        Religion,
        Sports,
        Mythology,
        Revolution
    }
}
