/*
 * Orders patients by last name, then by first name, ignoring case under the current culture.
 */
using System;
using System.Collections.Generic;
using DRATELIO.GuiViewModels.PatientManagement;

namespace DRATELIO.GeneralViewLib.Class
{
  internal class PatientComparer : IComparer<LeanDevicePatientViewModel>
  {
    public int Compare(LeanDevicePatientViewModel p1, LeanDevicePatientViewModel p2)
    {
       // A null patient or name counts as a null string, which String.Compare sorts before any
       // non-null string.
       int lastNameCheck = String.Compare(p1?.LastName, p2?.LastName, StringComparison.CurrentCultureIgnoreCase);

      if (lastNameCheck != 0)
      {
        return lastNameCheck;
      }

      return String.Compare( p1?.FirstName, p2?.FirstName, StringComparison.CurrentCultureIgnoreCase );
    }
  }
}
