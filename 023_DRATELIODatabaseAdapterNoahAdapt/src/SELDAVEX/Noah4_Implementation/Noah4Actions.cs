/*
 * Adapts a library Actions collection to INoahXActions and wraps each element in a new Noah4Action
 * as it is enumerated. A null underlying collection acts as empty for Count, enumeration and
 * Remove, but Add needs a collection to be present.
 */
using System.Collections;
using System.Collections.Generic;
using DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.NoahX_Interfaces;
// ReSharper disable CheckNamespace

namespace DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.Noah4_Implementation
{
    internal class Noah4Actions : INoahXActions
    {
        private readonly Himsa.Noah.Modules.Actions m_actions;

        public Noah4Actions(Himsa.Noah.Modules.Actions actions)
        {
            m_actions = actions;
        }

        public int Count
        {
            get
            {
                if(this.m_actions == null)
                {
                    return 0;
                }
                return this.m_actions.Count;
            }
        }

        public INoahXAction this[int lIndex]
        {
            get => throw new System.NotImplementedException();
            set => throw new System.NotImplementedException();
        }

        public object Parent => throw new System.NotImplementedException();

        public void Add(INoahXAction newVal)
        {
            // Only a Noah4Action is accepted, and the inner library action is what the collection
            // stores.
            this.m_actions.Add(((Noah4Action) newVal).Action);
        }

        public IEnumerator<INoahXAction> GetEnumerator()
        {
            int index = -1;

            // Visits indexes 0 to Count-1 and checks Count again on each pass. With two items,
            // index goes -1, 0, 1 and the loop stops once index equals 1. A null collection yields
            // nothing.
            while (this.m_actions != null && index < this.m_actions.Count - 1)
            {
                index++;
                yield return new Noah4Action( this.m_actions[index]);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        IEnumerator INoahXActions.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public void Remove(int id)
        {
            // The argument goes straight to the library's Remove; nothing happens when no
            // collection was supplied.
            this.m_actions?.Remove(id);
        }
    }
}
