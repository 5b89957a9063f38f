/*
 * A shared change signal: whoever changes the observed data calls NotifyChange, and every
 * subscriber of Changed is told.
 */
using System;

namespace ZALNERO.Common.CommonTools.EventTools
{
    public class ChangeObserver
    {
        public event Action Changed = () => { };

        public void NotifyChange()
        {
            Changed();
        }
    }
}
