/*
 * The adapter's whole channel to the host database. It exposes the current client, session and
 * user, creates empty actions and data types, and raises events when the patient, the action list
 * or the connection state changes. RequestDelegate returns a bool; when several handlers subscribe
 * to a request event, the raiser asks each in turn and a single refusal is its answer. SafeToClose handlers
 * exchange their result through ref parameters, so each handler sees what the previous one wrote.
 */
namespace DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.NoahX_Interfaces
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Use INoahXAction as return type for datafactory functionality
    /// </summary>
    public interface INoahXModuleInterface
    {
        /// <summary>
        /// Sent to ask whether the patient may be changed
        /// </summary>
        event RequestDelegate AcceptToChangePatient;

        /// <summary>
        /// Sent when the number of actions in a session has changed
        /// </summary>
        event INoahXModuleInterface_ActionListChangedEventHandler ActionListChanged;

        /// <summary>
        /// Sent where there's a change of patients
        /// </summary>
        event NotifyDelegate PatientChanged;

        /// <summary>
        /// Occurs every time the system server enters a status in which it will not respond to
        /// a right disconnection.  However, the system server will periodically enter a status that allows
        /// disconnection.  Any time the system server determines it is safe to terminate that
        /// process, it raises this event.
        /// </summary>
        event INoahXModuleInterface_SafeToCloseEventHandler SafeToClose;

        /// <summary>
        /// Returns the current client or null if no current client
        /// </summary>
        INoahXClient CurrentClient
        {
            // NOAHSession.Save returns without writing or notifying when this is null.
            get;
        }

        /// <summary>
        /// Returns the current session or null if no current client
        /// </summary>
        INoahXSession CurrentSession
        {
            // NOAHSession.Save reads Actions from it through null-conditional access, so a null
            // session leaves the saved session's Id at 0.
            get;
        }

        /// <summary>
        /// Returns the current user or null if no current client
        /// </summary>
        INoahXUser CurrentUser
        {
            // NOAHSession passes this straight to ExaminerLoadedFromDb, and NOAHUser dereferences
            // it on every Name or Initials read.
            get;
        }

        /// <summary>
        /// Create an uninitialized action
        /// </summary>
        /// <returns>INoahXAction</returns>
        INoahXAction CreateAction();

        /// <summary>
        /// Creates an uninitialized data type
        /// </summary>
        /// <returns>INoahXDataType</returns>
        INoahXDataType CreateDataType();

        /// <summary>
        /// Creates and initializes a datatype
        /// </summary>
        /// <param name="code">Code</param>
        /// <param name="format">Format</param>
        /// <param name="formatExt">FormatExt</param>
        /// <returns>INoahXDataType</returns>
        INoahXDataType CreateDataType(short code, short format, int formatExt);

        /// <summary>
        /// Returns the main module information
        /// </summary>
        INoahLaunchInfo LaunchInfo
        {
            get;
        }

        /// <summary>
        /// Sent when the Module is about to be disconnected
        /// </summary>
        event NotifyDelegate PrepareDisconnection;
            

        /// <summary>
        /// Sent if the data server is closing
        /// </summary>
        event RequestDelegate AcceptToDosconnect;

        /// <summary>
        /// Returns the Action that the Module was started with, or null if no action supplied
        /// </summary>
        INoahXAction CurrentStartupAction
        {
            get;
        }

        /// <summary>
        /// Asks the database browser to show the patient list
        /// </summary>
        /// <returns>A boolean indicating if the user has agreed (true) or canceled (false) the operation</returns>
        bool ShowPatientBrowser();

        /// <summary>
        /// Returns true if the user is connected to the IMC Server, false if not
        /// </summary>
        bool Connected
        {
            get;
        }

        /// <summary>
        /// Properties like "Device class:Caption".
        /// In addition there are several standard properties described here:
        /// http://wiki.himsa.com/noah3/wiki.php/Module_related_properties 
        /// </summary>
        Noah_Interfaces.INoahProperties Properties { get; }

    }

    /// <summary>
    /// Called when something happens
    /// </summary>
    public delegate void NotifyDelegate();

    /// <summary>
    /// Called when the module wants to ask for permission
    /// </summary>
    public delegate bool RequestDelegate();

    /// <summary>
    /// Signature for the Data Management's ActionListchanged event handlers
    /// </summary>
    [ComVisible(false)]
    public delegate void INoahXModuleInterface_ActionListChangedEventHandler(int SessionIndex, int ActionIndex);

    /// <summary>
    /// Signature for the safe to close event handlers
    /// </summary>
    [ComVisible(false)]
    public delegate void INoahXModuleInterface_SafeToCloseEventHandler(ref short result, ref short UserInformed);


}
