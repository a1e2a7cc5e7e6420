namespace FTWebControl
{
    /// <summary>
    /// The site's literal
    /// </summary>
    public class FTWebLiteral : System.Web.UI.WebControls.Literal
    {
    }

    /// <summary>
    /// The site's button
    /// </summary>
    public class FTWebButton : System.Web.UI.WebControls.Button
    {
    }
}
