namespace EasyMobile
{
    /// <summary>
    /// Entry point to the Media services. This class provides properties to access 
    /// media devices such as camera and gallery/photo library.
    /// </summary>
    public static class Media
    {
        private static IDeviceCamera sCameraClient;

        /// <summary>
        /// Gets the client for interacting with the device camera.
        /// </summary>
        /// <value>The camera client.</value>
        public static IDeviceCamera Camera { get { return GetCamera(); } }

        private static IDeviceGallery sGalleryClient;

        /// <summary>
        /// Gets the client for interacting with the device gallery.
        /// </summary>
        /// <value>The gallery client.</value>
        public static IDeviceGallery Gallery { get { return GetGallery(); } }

        /// <summary>
        /// The client is created on first access, and the same instance is returned after that.
        /// Gallery follows the same rule.
        /// </summary>
        private static IDeviceCamera GetCamera()
        {
            if (sCameraClient == null)
                sCameraClient = new CameraControl();

            return sCameraClient;
        }

        private static IDeviceGallery GetGallery()
        {
            if (sGalleryClient == null)
                sGalleryClient = new GalleryControl();

            return sGalleryClient;
        }
    }
}
