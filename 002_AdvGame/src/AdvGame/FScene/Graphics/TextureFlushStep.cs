/*
 * Holds the material, mesh and textures for one batched draw and renders the mesh immediately with
 * them.
 */
using UnityEngine;

namespace AdvGame.FScene.Graphics
{
    /// <summary>
    /// 一次纹理刷新
    /// </summary>
    class TextureFlushStep : IFlushStep, System.IDisposable
    {
        internal Material m_material;
        internal Mesh m_mesh;
        internal Texture2D m_texture;
        internal Texture2D m_alphaTexture;

        internal bool isFont;

        public void Draw()
        {
            // Skips drawing when the texture is missing or has no native GPU handle.
            if(m_texture == null || m_texture.GetNativeTexturePtr() == System.IntPtr.Zero) return;

            // Identity projection and model matrices mean the mesh vertices are drawn exactly as
            // stored, with no camera transform.
            GL.LoadProjectionMatrix(Matrix4x4.identity);
            m_material.mainTexture = m_texture;

            // With no alpha texture, _AlphaMainTex keeps whatever value the material last held.
            if (m_alphaTexture != null)
            {
                m_material.SetTexture("_AlphaMainTex", m_alphaTexture);
                m_material.SetPass(0);
            }
            else
            {
                m_material.SetPass(0);
            }

            UnityEngine.Graphics.DrawMeshNow(m_mesh, Matrix4x4.identity, 0);
        }

        /// <summary>
        /// Only the mesh is cleared and destroyed; the material and textures are left alone.
        /// </summary>
        public void Dispose()
        {
            m_mesh.Clear();
            UnityEngine.MonoBehaviour.DestroyObject(m_mesh);
        }
    }
}
