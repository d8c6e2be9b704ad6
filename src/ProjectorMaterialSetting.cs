/*
 * Drives every loaded material that uses the "Mobile/Diffuse_projector" shader. Half a second
 * after Start it switches their projected texture off or on according to actionType. In
 * UseProjector mode, texture, power, scale and offset are copied into shader properties, and
 * customMaterialsChange entries then get their own power. Callers can also swap the projected
 * texture on the renderers under one transform.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// Pairs a material with the _ProjTexturePower it receives after the global pass; this is set
/// whatever its shader, so for a projector material it overrides texturePower.
/// </summary>
[System.Serializable]
public class CustomMaterialsChange
{
    public Material material;
    public float projTexturePower = 1f;
}
public class ProjectorMaterialSetting : MonoBehaviour {

    /// <summary>
    /// When true, the pass is skipped in the editor and runs only in player builds; when false, it
    /// runs everywhere.
    /// </summary>
    public bool notUseInEditor = true;
	
	public ActionType actionType;
	public enum ActionType{
		notUseProjector,
		UseProjector
	}
	
	public float texturePower = 1f;
	public Texture _projTexture; //Проекторная текстура
	/// <summary>
	/// The texture that ReplaseProjTexture puts on a target's projector materials in place of _projTexture.
	/// </summary>
	public Texture _replaceProjTexture;

	public float scaleX, scaleY; //Настройки
	public float offsetX, offsetY;

    public CustomMaterialsChange[] customMaterialsChange;


    Material[] _material; //Объект материала


    string shaderName = "Mobile/Diffuse_projector";


    void Start(){
        if (notUseInEditor)
        {
            if (!Application.isEditor)
            {
                StartCoroutine(Action());
            }
        }
        else
        {
            StartCoroutine(Action());
        }
	}

	IEnumerator Action(){
		yield return new WaitForSeconds(0.5f);
		// FindObjectsOfTypeAll also returns loaded materials that the open scene does not use, so
		// those are changed too.
		_material = (Material[])Resources.FindObjectsOfTypeAll(typeof(Material));
		// The enum is compared by its name, so renaming an ActionType member quietly disables that
		// branch.
		if(actionType.ToString() == "notUseProjector"){
			foreach(var mat in _material){
                if (mat != null && mat.shader != null && mat.shader.name != null && mat.shader.name == "Mobile/Diffuse_projector")
                {
                    mat.SetFloat("_UseProjTexture",0);
				}
			}
		}
		
		if(actionType.ToString() == "UseProjector"){
			foreach(var mat in _material){
                if (mat != null && mat.shader != null && mat.shader.name != null && mat.shader.name == "Mobile/Diffuse_projector")
                {
                    mat.SetFloat("_UseProjTexture",1);
					mat.SetTexture("_ProjTexture",_projTexture);
					mat.SetFloat("_ProjTexturePower",texturePower);
					mat.SetFloat("_ScaleX",scaleX);
					mat.SetFloat("_ScaleY",scaleY);
					mat.SetFloat("_OffsetX",offsetX);
					mat.SetFloat("_OffsetY",offsetY);
				}
			}


            if (customMaterialsChange != null)
            {
                for (int i = 0; i < customMaterialsChange.Length; i++)
                {
                    if (customMaterialsChange[i] != null)
                    {
                        if (customMaterialsChange[i].material.shader.name != null)
                        {
                            customMaterialsChange[i].material.SetFloat("_ProjTexturePower", customMaterialsChange[i].projTexturePower);
                        }
                    }
                }
            }
		}

		// Drops the array so this component no longer holds the materials after the pass.
		_material = null;
	}

	/// <summary>
	/// Puts the replacement texture on the projector materials of the target's renderers.
	/// </summary>
	public void ReplaseProjTexture(Transform target)
	{
		SetTargetProjTexture(target, _replaceProjTexture);
	}

	/// <summary>
	/// Gives the target's projector materials the default texture back.
	/// </summary>
	public void ReplaseProjTextureDefault(Transform target)
	{
		SetTargetProjTexture(target, _projTexture);
	}

	void SetTargetProjTexture(Transform target, Texture texture)
	{
		foreach (var targetRenderer in target.GetComponentsInChildren<Renderer>(true))
		{
			// Renderer.material gives this renderer its own material instance, so only the target
			// changes, and only each renderer's first material is checked.
			var mat = targetRenderer.material;
			if (mat != null && mat.shader != null && mat.shader.name == "Mobile/Diffuse_projector")
			{
				mat.SetTexture("_ProjTexture", texture);
			}
		}
	}
}
