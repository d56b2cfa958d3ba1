/*
 * Holds Android resource ID constants in nested classes, each of whose static constructors calls
 * ResourceIdManager.UpdateIdValues once, when the runtime first initializes that class.
 */
namespace Nortevan.PhoneApp.Droid
{
    public partial class Resource
    {
        public partial class Style
        {
            static Style() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }

            /// <summary>
            /// The private constructor blocks instances, so the class only holds static members.
            /// </summary>
            private Style() {
            }
        }

        public class Xml
        {
            // aapt resource value: 0x7f080000
            public const int xamarin_essentials_fileprovider_file_paths = 2131230720;

            static Xml() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }

            private Xml() {
            }
        }
    }
}
