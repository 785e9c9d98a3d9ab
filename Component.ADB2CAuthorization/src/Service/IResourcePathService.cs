namespace Component.ADB2CAuthorization.Service
{
    /// <summary>
    /// Provides path to resources from the shared library
    /// </summary>
    public interface IResourcePathService
    {
        /// <summary>
        /// Returns the absolute path to the image by its name
        /// </summary>
        /// <param name="imageName">Image name with extension (e.g. "logo.png")</param>
        /// <returns>Absolute path to the file</returns>
        string GetImagePath(string imageName);
    }
}
