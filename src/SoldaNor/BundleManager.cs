using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

namespace SoldaNor
{
    public class BundleManager : Singleton<BundleManager>
    {
        public delegate void BundleLoaded(GameObject i_AssetBundle);

        // Flags indicating which BundleManagerServer to use
        public bool m_UseProductionServer = false;

        // Bundle Manager Server to download bundles from
        public string m_ServerProductionName = string.Empty;
        public string m_ServerStagingName = string.Empty;

        // Current version the bundles represent
        // If there is a previous version the bundle will be reloaded and the cached one replaced
        public int m_Version = 1;

        /// <summary>
        /// The callback gets null on a download error; otherwise it gets a new instance of the
        /// bundle's main asset.
        /// </summary>
        public void LoadBundle(string i_BundleName, BundleLoaded i_Callback)
        {
            StartCoroutine(Load(i_BundleName, i_Callback));
        }

        private IEnumerator Load(string i_BundleName, BundleLoaded i_Callback)
        {
            // Download the file from the server
            WWW www = WWW.LoadFromCacheOrDownload((m_UseProductionServer ? m_ServerProductionName : m_ServerStagingName) + "/" + i_BundleName + ".unity3d", m_Version);
            
            yield return www;

            if (www.error != null)
            {
                if (i_Callback != null)
                    i_Callback(null);
            }
            else
            {
                //we assume the bundle is a unique object ?
                var newData = www.assetBundle.mainAsset as GameObject;
                if (i_Callback != null)
                    i_Callback(GameObject.Instantiate(newData));
                
                // Runs after the callback; false keeps loaded objects, so the instance already
                // handed out stays valid.
                www.assetBundle.Unload(false);
            }
        }
    }
}
