// Stand-in for NGUI's UILabel (a Unity add-on, not served): a component that holds its text.
using UnityEngine;

public class UILabel : Component {
	public string text;
}
