/*
 * Derives from the Xamarin.Forms Entry and adds no members or behavior.
 */
using Xamarin.Forms;

namespace DORVOVIK.Mobile.Framework.Controls
{
    public class BorderlessEntry : Entry
    {
        public BorderlessEntry()
        {
        }
    }
}
