namespace PrivacyMaster.Engine
{
    /// <summary>
    /// The base of every scanner: finds, counts and deletes one kind of trace
    /// </summary>
    public abstract class Scanner
    {
        /// <summary>
        /// How many items go by between two found events
        /// </summary>
        public int EventOnEvery { get; set; }
        /// <summary>
        /// The pause between two items, in milliseconds
        /// </summary>
        public int SleepTime { get; set; }
        /// <summary>
        /// True when Delete has to remove every item, not only the checked ones
        /// </summary>
        public bool AllHasToBeDeleted { get; set; }
        /// <summary>
        /// Starts a scan; the scanners read their items after calling this
        /// </summary>
        /// <returns>True on success</returns>
        public virtual bool Analyse()
        {
            // The lists stay as they are: a failed read keeps the previous one.
            return true;
        }
        /// <summary>
        /// Deletes the found items
        /// </summary>
        /// <returns>The number of deleted items</returns>
        public abstract int Delete();
        /// <summary>
        /// The number of found items
        /// </summary>
        public abstract int Count { get; }
        /// <summary>
        /// The number of selected items; where items can't be selected, all of them
        /// </summary>
        /// <returns>Selected</returns>
        public virtual int CountSelected()
        {
            return Count;
        }
        /// <summary>
        /// Selects every found item
        /// </summary>
        public virtual void CheckAll()
        {
        }
        /// <summary>
        /// Counts the items in the store before any scan
        /// </summary>
        public abstract int GetCountBeforeScan();
        /// <summary>
        /// Forgets the found items
        /// </summary>
        public virtual void Clear()
        {
        }
    }
}
