/*
 * SingleSettingsManager calls Migrate on settings just deserialized from file, not on fresh
 * defaults.
 */
namespace DRATELIO.SybeNo.Interface
{
    public interface IMigratable
    {
        void Migrate();
    }
}
