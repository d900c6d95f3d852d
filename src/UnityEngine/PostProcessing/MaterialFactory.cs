/*
 * Caches one Material per shader name, creating it on the first Get for that name and destroying
 * all of them on Dispose.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.PostProcessing
{
    public sealed class MaterialFactory : IDisposable
    {
        Dictionary<string, Material> m_Materials;

        public MaterialFactory()
        {
            m_Materials = new Dictionary<string, Material>();
        }

        public Material Get(string shaderName)
        {
            Material material;
            if (!m_Materials.TryGetValue(shaderName, out material)) {
                var shader = Shader.Find(shaderName);
                // An unknown shader name throws ArgumentException and nothing is cached.
                if (shader == null) {
                    throw new ArgumentException(string.Format("Shader not found ({0})", shaderName));
                }

                // The name keeps the text after the last slash, e.g. Hidden/Post FX/Bloom gives
                // PostFX - Bloom; DontSave keeps the material out of saved scenes.
                material = new Material(shader)
                {
                    name = string.Format("PostFX - {0}", shaderName.Substring(shaderName.LastIndexOf("/") + 1)),
                    hideFlags = HideFlags.DontSave
                };
                m_Materials.Add(shaderName, material);
            }

            return material;
        }

        public void Dispose()
        {
            foreach (var mat in m_Materials.Values)
                GraphicsUtils.Destroy(mat);

            // After clearing, a later Get builds fresh materials.
            m_Materials.Clear();
        }
    }
}
