using UnityEngine;

/// <summary>
/// A panel that UIMgr shows and hides: initData then open when shown, close when hidden.
/// </summary>
public interface I_UIPanel
{
	void open ();

	void close ();

	void initData ();

	GameObject content { get; }
}
