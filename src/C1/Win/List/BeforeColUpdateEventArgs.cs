/*
 * Carries the arguments of a column-update event. The display column index and column object are
 * fixed at construction, while the old value and the cancel flag can be overwritten by handlers
 * for the raising code to read back.
 */
namespace C1.Win.List
{
    using System;

    public class BeforeColUpdateEventArgs : EventArgs
    {
        // private properties:
        private int colIndex;
        private string oldValue;
        /// <summary>
        /// Starts false and changes only when a handler sets it.
        /// </summary>
        private bool cancel;
        private C1DisplayColumn column;

        internal BeforeColUpdateEventArgs(int colIndex, string oldValue, C1DisplayColumn column)
        {
            this.colIndex = colIndex;
            this.oldValue = oldValue;
            this.column = column;
        }

        public int ColIndex
        {
            get { return this.colIndex; }
        }

        public string OldValue
        {
            get { return this.oldValue; }
            set { this.oldValue = value; }
        }

        public bool Cancel
        {
            get { return this.cancel; }
            set { this.cancel = value; }
        }

        public C1DisplayColumn Column
        {
            get { return this.column; }
        }
    }
}
