/*
 * Wraps a Himsa.Noah.Modules.Action behind the INoahXAction interface, and most property reads and
 * writes go straight through to the wrapped object. Data types are wrapped in a new Noah4DataType
 * on each read and unwrapped by a cast on each write. Conversion returns a new Noah4Action around
 * the action the library produces. Several members throw NotSupportedException or
 * NotImplementedException instead of returning a value.
 */
using System;
using DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.NoahX_Interfaces;
// ReSharper disable CheckNamespace

namespace DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.Noah4_Implementation
{
    public class Noah4Action : INoahXAction
    {
        public Noah4Action(Himsa.Noah.Modules.Action action)
        {
            // The reference is stored as given with no null check; IsValid is the one member that
            // tolerates a null action, since the pass-through members dereference it.
            Action = action;
        }
        public Himsa.Noah.Modules.Action Action { get; }

        public DateTime ActionGroup
        {
            get => Action.ActionGroup;
            set => Action.ActionGroup = value;
        }

        public DateTime CreateDate
        {
            get
            {
                return Action.CreateDate;
            }
            set => throw new NotSupportedException();
        }

        public INoahXDataType DataType
        {
            // Each read builds a new wrapper, so two reads return distinct objects that share the
            // same library DataType.
            get => new Noah4DataType(Action.DataType);
            // The value must be a Noah4DataType: any other INoahXDataType implementation throws
            // InvalidCastException, and null throws NullReferenceException.
            set => Action.DataType = ((Noah4DataType) value).DataType;
        }

        public string Description
        {
            get => Action.Description;
            set => Action.Description = value;
        }

        public short DeviceType
        {
            get => Action.DeviceType;
            set => Action.DeviceType = value;
        }

        public bool Hidden
        {
            get => Action.Hidden;
            set => Action.Hidden = value;
        }

        public int ID => Action.Id;

        public int Index => throw new NotSupportedException();


        /// <summary>
        /// Only checks that an action was supplied to the constructor; it does not check the
        /// content of the action.
        /// </summary>
        public bool IsValid => Action != null;

        public DateTime LastModifiedDate
        {
            get => Action.LastModifiedDate;
            set => throw new NotSupportedException();
        }

        public INoahXModule Module => throw new NotImplementedException();

        public int ModuleID => Action.ModuleId;

        public INoahXActions Parent => throw new NotImplementedException();

        /// <summary>
        /// private
        /// </summary>
        public object PrivateData
        {
            // The getter returns the value typed as object, but the setter casts to byte[], so
            // assigning any other type throws InvalidCastException.
            get => Action.GetPrivateData();
            set => Action.SetPrivateData((byte[])value);
        }

        /// <summary>
        /// public
        /// </summary>
        public object PublicData
        {
            // Same contract as PrivateData: the setter accepts only a byte array.
            get => Action.GetPublicData();
            set => Action.SetPublicData((byte[])value);
        }

        public INoahXActions ReferencedActions
        {
            get => throw new NotImplementedException();
            set => throw new NotImplementedException();
        }

        public INoahXProducts ReferencedProducts
        {
            get => throw new NotImplementedException();
            set => throw new NotImplementedException();
        }

        public string UserInitials
        {
            get => Action.UserInitials;
            set => throw new NotSupportedException();
        }

        public void ConvertData(short ToFormat, out INoahXAction pVal)
        {
            var action = new Himsa.Noah.Modules.Action();
            action = Action.ConvertData(ToFormat);
            // pVal is always a new wrapper, separate from this instance, around whatever action
            // the library returns for the requested format code.
            pVal = new Noah4Action(action);
        }

        public INoahXAction Copy()
        {
            throw new NotImplementedException();
        }

        public void ValidateData()
        {
            // Validation is left to the library, and any exception it raises reaches the caller
            // unchanged.
            Action.ValidateData();
        }
    }
}
