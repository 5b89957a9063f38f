/*
 * A ResourceDictionary subtype with no added members, usable as its own type.
 */
using System.Windows;

namespace DRATELIO.ObviNor.Class
{
    public class ThemeResourceDictionary : ResourceDictionary
    {
    }
}
