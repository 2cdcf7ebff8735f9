/// <summary>
/// Groups string constants for service keys, a publisher page and a store rating link used by other
/// code.
/// </summary>
public class ServicesIds
{
	public const string GooglePlayRSAToken       = "";
	public const string AppodealApiKey    = "YOUR_APPODEAL_API_KEY";
	public const string PublucherURL      = "https://play.google.com/store/apps/dev?id=0000000000000000000";   
	public const string VotingURL  		  = "market://details?id=com.torravo.kid.e.cats.coloring.book.painting.drawing.kids.boys.girls";
}
