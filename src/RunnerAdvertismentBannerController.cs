/*
 * Banner controller that shows the base banners only when the injected content service does not
 * report the paid version.
 */
using Zenject;
using Advertisment.Additional;

public class RunnerAdvertismentBannerController : AdvertismentBannerController
{
	[Inject]
	private IContentService _contentService;

	public override void ShowBanners()
	{
		if (!_contentService.IsPaidVersion)
			base.ShowBanners();
	}
}
