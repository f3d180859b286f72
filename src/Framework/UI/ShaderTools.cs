/*
 * Reassigns material shaders by name through Shader.Find, and replaces renderer material lists.
 * ForceShaderSpecifyObj visits every renderer under an object, inactive ones included, and gives
 * each material the shader that Shader.Find returns for its current shader name. Both ChangeMat
 * methods write sharedMaterials, which changes the renderer's materials without making
 * per-renderer instances.
 */
using UnityEngine;

namespace melbeVo.Utils
{
    /// <summary>
    /// 材质的 shader 重新指向本机同名的 shader (资源包里带出来的会丢), 换材质
    /// </summary>
    public static class ShaderTools
    {
        public static void SpecifyShader(Material mat, string shaderName)
        {
            if (mat != null)
            {
                // Shader.Find returns null for a name it doesn't know, and whatever it returns is
                // assigned.
                mat.shader = Shader.Find(shaderName);
            }
        }

        /// <summary>
        /// go 及其子孙上所有材质的 shader 重新指定
        /// </summary>
        public static void ForceShaderSpecifyObj(GameObject go)
        {
            if (go == null)
            {
                return;
            }
            foreach (Renderer r in go.GetComponentsInChildren<Renderer>(true))
            {
                foreach (Material m in r.sharedMaterials)
                {
                    // Null material slots and materials without a shader are skipped.
                    if (m != null && m.shader != null)
                    {
                        SpecifyShader(m, m.shader.name);
                    }
                }
            }
        }

        /// <summary>
        /// 双材质的物体: 保留第一个材质, 第二个换成 mat
        /// </summary>
        public static void ChangeMat(GameObject go, Material mat)
        {
            Renderer r = go.GetComponent<Renderer>();
            if (r != null)
            {
                Material[] old = r.sharedMaterials;
                // With an empty material list, both slots get mat; any materials past the first
                // two are dropped.
                r.sharedMaterials = new Material[] { old.Length > 0 ? old[0] : mat, mat };
            }
        }

        /// <summary>
        /// 单材质的物体: 材质换成 mat
        /// </summary>
        public static void ChangeMat2(GameObject go, Material mat)
        {
            Renderer r = go.GetComponent<Renderer>();
            if (r != null)
            {
                // Every previous material slot is replaced by the single mat.
                r.sharedMaterials = new Material[] { mat };
            }
        }
    }
}
