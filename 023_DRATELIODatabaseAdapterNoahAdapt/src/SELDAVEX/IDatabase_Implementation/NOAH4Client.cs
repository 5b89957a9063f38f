/*
 * Specializes NOAHClient for the Noah 4 module API. Validity is taken from the current Noah
 * client, and new sessions are created as NOAH4Session objects with this client as owner, so every
 * save goes through NOAH4Session's patient check.
 */
using System;
using Himsa.Noah.Modules;
using DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.NoahX_Interfaces;
using SELDAVEX.Common.DatabaseInterface;

namespace DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.IDatabase_Implementation
{
    public class NOAH4Client : NOAHClient
    {
        public NOAH4Client(INoahXModuleInterface moduleserver, INoahXAction currentAction) : 
            base(moduleserver, currentAction)
        {
        }

        protected override bool Validated
        {
            // Read live from Noah on every access rather than stored.
            get => NoahModuleServer.CurrentClient.IsValid;
            set
            {
                // Only a request to become valid while still invalid does anything; setting false,
                // or setting true when already valid, has no effect.
                if (value && !Validated)
                {
                    // A null ModulesCanSetPatient counts as not allowed; the browser's result is
                    // not kept, so the getter reports whatever patient state Noah has afterwards.
                    if (ModuleAPI.GetNoahProperties().ModulesCanSetPatient == true)
                    {
                        // try to set a patient
                        NoahModuleServer.ShowPatientBrowser();
                    }
                }
            }
        }

        protected override NOAHSession NewNoahSession(ModuleId moduleId, string sessionName)
        {
            // Passing this client as owner ties the new session to it.
            return new NOAH4Session(NoahModuleServer, sessionName, moduleId, this);
        }

        protected override NOAHSession NewNoahSessionEx(ModuleId moduleId, string sessionName, DateTime createDate)
        {
            return new NOAH4Session(NoahModuleServer, sessionName, moduleId, createDate, this);
        }
    }
}
