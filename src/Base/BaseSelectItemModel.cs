namespace M.Common.Base
{
    /// <summary>
    /// One entry of a select list, as filled by DateTimeHelper.GetYears, GetQuarters and GetMonths.
    /// </summary>
    public class BaseSelectItemModel
    {
        public string Text { get; set; }
        public string Value { get; set; }
        public bool Selected { get; set; }
    }
}
