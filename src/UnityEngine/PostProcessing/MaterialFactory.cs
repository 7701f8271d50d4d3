/*
 * Caches one material per shader name, creating it on first request. Dispose destroys every cached
 * material and empties the cache, so a later Get builds a fresh one.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine.PostProcessing
{
    public sealed class MaterialFactory : IDisposable
    {
        private Dictionary<string, Material> m_Materials;

        public MaterialFactory()
        {
            m_Materials = new Dictionary<string, Material>();
        }
        
        public Material Get(string shaderName)
        {
            Material material;
            // A missing shader throws instead of caching null, so a failed lookup is tried again
            // on the next call.
            if (!m_Materials.TryGetValue(shaderName, out material))
            {
                Shader shader = Shader.Find(shaderName);
                if (shader == null)
                {
                    throw new ArgumentException(string.Format("Shader not found ({0})", shaderName));
                }

                material = new Material(shader);
                // The name keeps only the text after the last slash, so Hidden/Post FX/Bloom
                // becomes PostFX - Bloom. A name with no slash is used whole because LastIndexOf
                // returns -1.
                material.name = string.Format("PostFX - {0}", shaderName.Substring(shaderName.LastIndexOf("/") + 1));
                material.hideFlags = HideFlags.DontSave;
                m_Materials.Add(shaderName, material);
            }

            return material;
        }

        public void Dispose()
        {
            var enumerator = m_Materials.GetEnumerator();
            while (enumerator.MoveNext())
            {
                GraphicsUtils.Destroy(enumerator.Current.Value);
            }

            m_Materials.Clear();
        }
    }
}
