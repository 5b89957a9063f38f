/*
 * Specializes NOAHSession for the Noah 4 module API, making sure a valid patient is selected in
 * Noah before the base class saves.
 */
using System;
using Himsa.Noah.Modules;
using DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.NoahX_Interfaces;
using SELDAVEX.Common.DatabaseInterface;

namespace DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.IDatabase_Implementation
{
    public class NOAH4Session : NOAHSession
    {
        protected NOAH4Session(INoahXModuleInterface moduleserver, ModuleId moduleId, NOAHClient owner = null) :
            base(moduleserver, moduleId, owner)
        {
        }

        public NOAH4Session(INoahXModuleInterface moduleserver, INoahXAction actionA, INoahXAction actionB, ModuleId moduleId, NOAHClient owner = null) : 
            base(moduleserver, actionA, actionB, moduleId, owner)
        {
        }

        public NOAH4Session(INoahXModuleInterface moduleserver, string sessionName, ModuleId moduleId, NOAHClient owner = null)
            : base(moduleserver, sessionName, moduleId, owner)
        {
        }

        public NOAH4Session(INoahXModuleInterface moduleserver, string sessionName, ModuleId moduleId, DateTime createDate, NOAHClient owner = null)
            : base(moduleserver, sessionName, moduleId, createDate, owner)
        {
        }

        internal override void Save()
        {
            // With a valid current client the save goes straight to base.Save. Otherwise the
            // office system must allow modules to set patients, where null counts as no, and the
            // user must then pick a patient in the browser. Either failure throws
            // GeneralDatabaseException before anything is saved.
            if (!NoahModuleServer.CurrentClient.IsValid)
            {
                if (ModuleAPI.GetNoahProperties().ModulesCanSetPatient != true)
                {
                    throw new GeneralDatabaseException("This Noah Office System does not allow selecting patients. Please start Office System and select a patient before saving to Noah.");
                }
                if (!NoahModuleServer.ShowPatientBrowser())
                {
                    throw new GeneralDatabaseException("Could not select patient from NOAH database. Please start Office System and select a patient and try again.");
                }
            }
            // Reached only when the client was already valid or a patient was just set through
            // ShowPatientBrowser.
            base.Save();
        }
    }
}
