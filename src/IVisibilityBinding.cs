/// <summary>
/// Reports visibility overall, at object level and at component level, and can invalidate its
/// parent.
/// </summary>
public interface IVisibilityBinding
{
	bool Visible { get; }

	bool ObjectVisible { get; }

	bool ComponentVisible { get; }

	void InvalidateParent();
}
