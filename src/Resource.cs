using System.Drawing;

namespace SuperExtruder
{
    /// <summary>
    /// The assembly's own resources.
    /// </summary>
    internal static class Resource
    {
        /// <summary>
        /// The About picture: a blank placeholder, as the original art is not in the repository.
        /// The stream stays open, as a Bitmap made from a stream needs it for its lifetime.
        /// </summary>
        internal static Bitmap MyAvatar
        {
            get
            {
                return new Bitmap(typeof(Resource).Assembly.GetManifestResourceStream("SuperExtruder.MyAvatar.png"));
            }
        }
    }
}
