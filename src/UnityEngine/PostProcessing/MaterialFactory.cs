/*
 * Caches one Material per shader name. The material is built from Shader.Find on the first
 * request, and later calls return that same instance. Dispose destroys every cached material and
 * empties the cache, so a later Get builds fresh ones.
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

            if (!m_Materials.TryGetValue(shaderName, out material))
            {
                var shader = Shader.Find(shaderName);

                if (shader == null)
                {
                    // Nothing is cached on failure, so a later call repeats the lookup.
                    throw new ArgumentException(string.Format("Shader not found ({0})", shaderName));
                }

                material = new Material(shader);
                // The text after the last slash is kept: "Hidden/Post FX/Bloom" gives "PostFX -
                // Bloom". With no slash, LastIndexOf returns -1 and the whole name is used.
                material.name = string.Format("PostFX - {0}", shaderName.Substring(shaderName.LastIndexOf("/") + 1));
                // DontSave keeps the material out of saved scenes and automatic unloading, which
                // is why Dispose destroys each one explicitly.
                material.hideFlags = HideFlags.DontSave;
                m_Materials.Add(shaderName, material);
            }

            return material;
        }

        public void Dispose()
        {
            foreach (var material in m_Materials.Values)
                GraphicsUtils.Destroy(material);

            m_Materials.Clear();
        }
    }
}
