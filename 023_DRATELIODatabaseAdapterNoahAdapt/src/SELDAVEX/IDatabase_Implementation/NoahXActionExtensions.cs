/*
 * Chooses the date shown for a stored action. It uses the ActionGroup when the configuration uses
 * groups for that action and the group passes ValidActionGroupDate; otherwise it uses the action's
 * CreateDate.
 */
using System;
using SELDAVEX.Common.DatabaseInterface;
using DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.Noah_Interfaces;
using DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.NoahX_Interfaces;

namespace DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.IDatabase_Implementation
{
    public static class NoahXActionExtensions
    {
        public static DateTime DisplayDateTime(this INoahXAction action, ModuleId moduleId)
        {
            //if the action uses its action-group and the action-group is not from 1899, then return action-group as creationdate
            if (DependencySingleton.Instance.IsActionGroupUsed(action) &&
                ValidActionGroupDate(action))
            {
                return action.ActionGroup;
            }

            // Also the fallback when groups are in use but the ActionGroup fails the year check.
            return action.CreateDate;
        }

        /// <summary>
        /// Only the year is tested, so any ActionGroup in 1899 fails whatever its month, day or
        /// time.
        /// </summary>
        private static bool ValidActionGroupDate(this INoahXAction action) 
            => action.ActionGroup.Year != 1899;
    }
}
