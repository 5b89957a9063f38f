/*
 * Adapts a library DataTypes collection to INoahXDataTypes and hands out a new Noah4DataType
 * wrapper for each element during enumeration. A null collection reads as empty for Count and
 * enumeration. Add needs a real collection, and Remove always throws NotSupportedException.
 */
using System.Collections;
using System.Collections.Generic;
using DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.NoahX_Interfaces;
// ReSharper disable CheckNamespace

namespace DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.Noah4_Implementation
{
    public class Noah4DataTypes : INoahXDataTypes
    {
        public Noah4DataTypes(Himsa.Noah.Modules.DataTypes datatypes)
        {
            DataTypes = datatypes;
        }

        public int Count
        {
            get
            {
                if(this.DataTypes == null)
                {
                    return 0;
                }
                return this.DataTypes.Count;
            }
        }

        public Himsa.Noah.Modules.DataTypes DataTypes { get; }

        public INoahXDataType this[int lIndex] => throw new System.NotImplementedException();

        public object Parent => throw new System.NotImplementedException();

        public void Add(INoahXDataType newVal)
        {
            // Only Noah4DataType instances are accepted. The collection stores their inner library
            // DataType, so later changes made through that wrapper affect the stored item.
            this.DataTypes.Add(((Noah4DataType) newVal).DataType);
        }

        public INoahXDataTypes Copy()
        {
            throw new System.NotImplementedException();
        }

        public IEnumerator<INoahXDataType> GetEnumerator()
        {
            int index = -1;

            // Yields indexes 0 through Count-1: with three items, index runs -1, 0, 1, 2 and the
            // loop ends when index reaches 2. Count is read again on every pass.
            while (this.DataTypes != null && index < this.DataTypes.Count - 1)
            {
                index++;
                yield return new Noah4DataType(this.DataTypes[index]);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        IEnumerator INoahXDataTypes.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public void Remove(int lIndex)
        {
            throw new System.NotSupportedException();
        }
    }
}
