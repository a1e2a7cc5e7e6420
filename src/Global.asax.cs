namespace ASP
{
    /// <summary>
    /// The site's application class
    /// </summary>
    public class global_asax : System.Web.HttpApplication
    {
    }
}
