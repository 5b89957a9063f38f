/*
 * Builds a module registration and submits it to the Noah registration API. Callers get a
 * Noah4ModuleRegistration from the factory and fill in its settings through ModuleData. They build
 * data types and protocols with CreateDateType and CreateProtocol, then call Register or
 * Unregister. The data-type and protocol classes derive from the library's own registration types
 * and also implement the adapter interfaces, so interface lists can be turned back into library
 * lists with plain as-casts. Each Register or Unregister call opens and disposes its own
 * Registration object.
 */
using Himsa.Noah.Modules;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.Registration
{
    /// <summary>
    /// One object serves as both the library registration DataType and the adapter interface, so no
    /// copying is needed between the two views.
    /// </summary>
    class ModuleRegistrationDataType : Himsa.Noah.Modules.Registration.DataType, DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.Noah_Interfaces.IModuleRegistrationDataType
    {
        public ModuleRegistrationDataType(short dataFmtStd, short dataTypeCode)
        {
            this.DataFmtStd = dataFmtStd;
            this.DataTypeCode = dataTypeCode;
        }

        /// <summary>
        /// The explicit interface members forward to the inherited library properties, so the
        /// adapter view and the library view always share the same stored values.
        /// </summary>
        short DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.Noah_Interfaces.IModuleRegistrationDataType.DataFmtStd 
        {
            get { return base.DataFmtStd; }
            set { base.DataFmtStd = value; }
        }

        short DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.Noah_Interfaces.IModuleRegistrationDataType.DataTypeCode 
        {
            get { return this.DataTypeCode; }
            set { this.DataTypeCode = value; }
        }
    }

    public static  class ModuleRegistrationFactory
    {
        public static DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.Noah_Interfaces.IModuleRegistration Create()
        {
            return new Noah4ModuleRegistration();
        }
    }


    /// <summary>
    /// Every item in dataTypes has to derive from the library DataType; any other item becomes a
    /// null entry through the as-cast, and a null list throws NullReferenceException in the loop.
    /// </summary>
    class ModuleRegistrationProtocol : Himsa.Noah.Modules.Registration.Protocol, DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.Noah_Interfaces.IModuleRegistrationProtocol
    {
        public ModuleRegistrationProtocol(short code, List<DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.Noah_Interfaces.IModuleRegistrationDataType> dataTypes)
        {
            this.Code = code;
            this.DataTypes = new List<Himsa.Noah.Modules.Registration.DataType>();
            foreach (var item in dataTypes )
	        {
                this.DataTypes.Add(item as Himsa.Noah.Modules.Registration.DataType);
             }
        }
    }


    class Noah4ModuleRegistration : DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.Noah_Interfaces.IModuleRegistration, DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.Noah_Interfaces.IModuleRegistrationData
    {
        #region IModuleRegistration
        /// <summary>
        /// Returns this same instance, so settings written through ModuleData are the ones Register
        /// reads.
        /// </summary>
        public DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.Noah_Interfaces.IModuleRegistrationData ModuleData
        {
            get { return this; }
        }
        #endregion IModuleRegistration


        #region IModuleRegistrationData

        /// <summary>
        /// Null or empty input produces an empty list, never null. For other input, each item that
        /// does not derive from the library Protocol becomes a null entry.
        /// </summary>
        private List<Himsa.Noah.Modules.Registration.Protocol> CastToHimsaTypes(List<DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.Noah_Interfaces.IModuleRegistrationProtocol> source)
        {
            if (source == null || source.Count <= 0)
            {
                return new List<Himsa.Noah.Modules.Registration.Protocol>();
            }
            List<Himsa.Noah.Modules.Registration.Protocol> ret = new List<Himsa.Noah.Modules.Registration.Protocol>(source.Count);
            ret.AddRange(source.Select(protocol => protocol as Himsa.Noah.Modules.Registration.Protocol));

            return ret;
        }

        /// <summary>
        /// CanMake and CanShow are List values and bind to this overload through
        /// IReadOnlyCollection. As with protocols, null or empty input gives an empty list.
        /// </summary>
        private List<Himsa.Noah.Modules.Registration.DataType> CastToHimsaTypes(IReadOnlyCollection<DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.Noah_Interfaces.IModuleRegistrationDataType> source)
        {
            if (source == null || source.Count <= 0)
            {
                return new List<Himsa.Noah.Modules.Registration.DataType>();
            }
            List<Himsa.Noah.Modules.Registration.DataType> ret = new List<Himsa.Noah.Modules.Registration.DataType>(source.Count);
            ret.AddRange(source.Select(dataType => dataType as Himsa.Noah.Modules.Registration.DataType));

            return ret;
        }

        public bool Register()
        {
            bool ret = false;

            Himsa.Noah.Modules.RegistrationData registrationData = null;
            try
            {

                // Every field except the fixed Show and category values is copied from this
                // object's properties. Null Protocols, CanMake or CanShow lists are sent as empty
                // lists.
                registrationData = new Himsa.Noah.Modules.RegistrationData
                {
                    ModuleName = this.ModuleName,
                    ModuleCategory = 1,
                    ExePath = this.ExePath,
                    ManufacturerId = this.ManufacturerId,
                    ManufacturerModuleId = this.ManufacturerModuleId,
                    ButtonDLLPath = this.ButtonDLLPath,
                    HelpPath = this.HelpPath,
                    PrintHandler = this.PrintHandler,
                    Show = true,
                    ActionMake = CastToHimsaTypes(this.CanMake),
                    ActionShow = CastToHimsaTypes(this.CanShow),
                    Protocols = CastToHimsaTypes(Protocols),
                    IMCServer = IMCServer,
                    Version = Version,
                    UninstallCmd = UninstallCmd
                };

                // RegisterModule's result becomes the return value. If it throws, the exception
                // propagates after the finally block has disposed registrationData.
                using (var registration = new Himsa.Noah.Modules.Registration())
                {
                    ret = registration.RegisterModule(registrationData);
                }
            }
            finally
            {
                // Runs even when building the data or registering fails. The null check covers a
                // failure that happens before registrationData is assigned.
                registrationData?.Dispose();
            }
            return ret;
        }

        public bool Unregister()
        {
            bool ret = false;

            using (var registration = new Himsa.Noah.Modules.Registration())
            {
                // The module is identified only by ManufacturerId and ManufacturerModuleId, so
                // these two values must match the ones used when it was registered.
                ret = registration.UnRegisterModule(this.ManufacturerId, this.ManufacturerModuleId);
            }
            return ret;
        }

        public string UninstallCmd { get; set; }

        public string IMCServer { get; set; }

        public string PrintHandler { get; set; }

        public string HelpPath { get; set; }

        public string ButtonDLLPath { get; set; }

        public string ExePath { get; set; }

        public int ModuleCategory { get; set; }

        public string ModuleName { get; set; }

        public string Version { get; set; }

        public int ManufacturerModuleId { get; set; }

        public int ManufacturerId { get; set; }

        /// <summary>
        /// May be left null; Register then sends an empty protocol list.
        /// </summary>
        public List<DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.Noah_Interfaces.IModuleRegistrationProtocol> Protocols { get; set; }

        public List<DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.Noah_Interfaces.IModuleRegistrationDataType> CanShow { get; set; }

        public List<DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.Noah_Interfaces.IModuleRegistrationDataType> CanMake { get; set; }

        /// <summary>
        /// The result can go into CanMake or CanShow, or be passed to CreateProtocol, because it is
        /// already a library DataType.
        /// </summary>
        public DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.Noah_Interfaces.IModuleRegistrationDataType CreateDateType(short dataFmtStd, short dataTypeCode)
        {
            return new ModuleRegistrationDataType(dataFmtStd, dataTypeCode);
        }


        /// <summary>
        /// Data types passed here should come from CreateDateType; otherwise they do not survive
        /// the cast to library types inside the protocol.
        /// </summary>
        public DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.Noah_Interfaces.IModuleRegistrationProtocol CreateProtocol(short code, List<Noah_Interfaces.IModuleRegistrationDataType> dataTypes)
        {
            return new ModuleRegistrationProtocol( code,dataTypes);
        }

        #endregion IModuleRegistrationData
    }

}
