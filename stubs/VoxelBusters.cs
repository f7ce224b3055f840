// Replaces the parts of the VoxelBusters native-plugins kit that the demo screens in src/ name;
// nothing in src/ calls a member of them.
using UnityEngine;

namespace VoxelBusters.NativePlugins.Demo
{
	/// <summary>The screen shown while a feature is off.</summary>
	public class NPDisabledFeatureDemo : MonoBehaviour { }
}

namespace VoxelBusters.NativePlugins
{
	public class AddressBookContact { }
}

namespace VoxelBusters.Utility
{
	public class GUIScrollView { }
}
