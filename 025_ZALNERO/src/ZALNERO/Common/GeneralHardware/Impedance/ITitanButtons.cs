/*
 * Reports presses of the F1, F2, F3 and ear-side buttons through events, and lets the caller set
 * the label each function button shows through write-only properties. The label enums number their
 * members implicitly from zero, so each Blank member is the default, and inserting a member
 * renumbers every member after it.
 */
namespace ZALNERO.Common.GeneralHardware.Impedance
{
  public enum TitanF1Text
  {
    F1_Blank,
    F1_Protocol,
    F1_Back,
    F1_Print,
    F1_Save,
    F1_Cancel,
    F1_Stop,
    F1_Yes,
    F1_Ok,
  }

  public enum TitanF2Text
  {
    F2_Blank,
    F2_Edit,
    F2_2,
    F2_3,
    F2_Save,
    F2_Delete,
    F2_Details,
    F2_Select,
    F2_Search,
    F2_Print,
    F2_Print__GREEN_,
    F2_Client,
    F2_My_Titan,
    F2_Stop,
    F2_Edit_New,
    F2_Current,
    F2_Ignore,
  }

  public enum TitanF3Text
  {
    F3_Blank,
    F3_View,
    F3_Delete,
    F3_Stop,
    F3_Start,
    F3_Session,
    F3_Set,
    F3_Select,
    F3_Save,
    F3_Delete_2,
    F3_Continue,
    F3_Next,
    F3_Search,
    F3_Yes,
    F3_Shut_Off,
    F3_Both,
    F3_No,
  }


  public delegate void TitanF1ButtonPushedDelegate(TitanF1Text textEnum);
  public delegate void TitanF2ButtonPushedDelegate(TitanF2Text textEnum);
  /// <summary>
  /// Only the F3 delegate has a second argument, the bool buttonup.
  /// </summary>
  public delegate void TitanF3ButtonPushedDelegate(TitanF3Text textEnum, bool buttonup);
  public delegate void TitanButtonEarSidePushedDelegate(Ear earSide);

  /// <summary>
  /// Interface for reading in the buttons on the titan. Detection is performed with a normal event.
  /// </summary>
  /// <remarks>
  /// To be able to read in the buttons, an implementation of this interface must exist on FactoryManager.Instance.Connector
  /// </remarks>
  public interface ITitanButtons
  {
    event TitanButtonEarSidePushedDelegate TitanButtonEarChanged;
    event TitanF1ButtonPushedDelegate TitanF1ButtonPushed;
    event TitanF2ButtonPushedDelegate TitanF2ButtonPushed;
    event TitanF3ButtonPushedDelegate TitanF3ButtonPushed;


    /// <summary>
    /// Write-only, so the interface gives no way to read back the label last set.
    /// </summary>
    TitanF1Text F1Text { set; }
    TitanF2Text F2Text { set; }
    TitanF3Text F3Text { set; }
  }


}
