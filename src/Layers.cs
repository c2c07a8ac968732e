/// <summary>
/// Named layer indices that Appendage, Attachable and Axe use when setting or checking
/// GameObject.layer.
/// </summary>
public class Layers
{
	public const int ATTACHED = 9;
	public const int UNATTACHED = 10;
	public const int ATTACHMENT_JOINT = 11;
}
