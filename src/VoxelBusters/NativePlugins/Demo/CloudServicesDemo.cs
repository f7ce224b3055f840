/*
 * Declares an empty demo class on NPDisabledFeatureDemo with no members of its own.
 */
using UnityEngine;
using VoxelBusters.Utility;
using VoxelBusters.NativePlugins;

namespace VoxelBusters.NativePlugins.Demo
{
    public class CloudServicesDemo : NPDisabledFeatureDemo
    {
    }
}
