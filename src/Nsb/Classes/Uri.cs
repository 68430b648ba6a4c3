namespace Nsb.Classes
{
    public class Uri
    {
        /// <summary>The URL of a resource of the site.</summary>
        public static string Scripts(string path)
        {
            return "/" + path;
        }
    }
}
