namespace Util
{
    /// <summary>
    /// A found item that the user can select
    /// </summary>
    public interface IScanItem
    {
        /// <summary>
        /// True when the item is selected
        /// </summary>
        bool Checked { get; set; }
    }
}
