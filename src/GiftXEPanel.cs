/// <summary>
/// Gift offer of hero 8 ("Panel_JijiaGift"); otherwise as GiftXDPanel.
/// </summary>
public class GiftXEPanel : GiftXDPanel {
	protected override int HeroId { get { return 8; } }
}
