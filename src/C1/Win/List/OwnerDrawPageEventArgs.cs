using System;
using System.Drawing.Printing;

namespace C1.Win.List
{
    /// <summary>
    /// Event arguments for the OwnerDrawPage event.
    /// </summary>
    public class OwnerDrawPageEventArgs : EventArgs
    {
        private C1OwnerDrawPrint _odp;

        internal OwnerDrawPageEventArgs(C1OwnerDrawPrint odp)
        {
            _odp = odp;
        }

        /// <summary>
        /// Gets the C1OwnerDrawPrint object.
        /// </summary>
        public C1OwnerDrawPrint OwnerDrawPrint
        {
            get { return _odp; }
        }
    }

}
