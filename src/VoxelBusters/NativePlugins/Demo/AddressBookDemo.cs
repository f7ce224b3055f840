/*
 * Holds display state for a contact list in a GUIScrollView: up to 50 contacts, 150-unit rows, and
 * one picture per contact, on NPDisabledFeatureDemo.
 */
using UnityEngine;
using VoxelBusters.Utility;
using VoxelBusters.NativePlugins;

namespace VoxelBusters.NativePlugins.Demo
{
    public class AddressBookDemo : NPDisabledFeatureDemo
    {
        #region Fields

        private int m_maxContactsToRender = 50;
        private float m_eachRowHeight = 150f;
        private float m_eachColumnWidth;
        private AddressBookContact[] m_contactsInfo;
        private Texture[] m_contactPictures;
        private GUIScrollView m_contactsScrollView;

        #endregion
    }
}
