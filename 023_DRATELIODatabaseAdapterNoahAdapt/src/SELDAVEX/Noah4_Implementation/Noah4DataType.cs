/*
 * Wraps a library DataType as an INoahXDataType, and reads and writes of Code, Format and
 * FormatExt go straight through to it. Writes change the wrapped object itself, so every wrapper
 * around the same DataType sees them, including those handed out by Noah4Action.DataType.
 */
using System;
using DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.NoahX_Interfaces;
// ReSharper disable CheckNamespace

namespace DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.Noah4_Implementation
{
    public class Noah4DataType : INoahXDataType
    {
        public Noah4DataType(Himsa.Noah.Modules.DataType dataType)
        {
            // Stored without a null check; the property accessors dereference it when used.
            DataType = dataType;
        }

        public short Code
        {
            get => DataType.Code;
            set => DataType.Code = value;
        }

        public Himsa.Noah.Modules.DataType DataType { get; }

        public short Format
        {
            get => DataType.Format;
            set => DataType.Format = value;
        }

        public int FormatExt
        {
            get => DataType.FormatExt;
            set => DataType.FormatExt = value;
        }
        public int Index => throw new NotSupportedException();


        public object Parent => throw new NotImplementedException();

        public INoahXDataType Copy()
        {
            throw new NotImplementedException();
        }

        public void Set(INoahXDataType pDataType)
        {
            throw new NotImplementedException();
        }
    }
}
