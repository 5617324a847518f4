/*
 * Shows a persistent full-screen circular mask and plays a closing-then-opening iris transition
 * around a scene load. LoadLevel stores the target name or index and starts the Fade coroutine.
 * Fade tweens the mask material's _Cutoff through FadeEquation, loads the scene, moves the mask
 * onto the new main camera and tweens it open again. m_Fading blocks new requests until the
 * coroutine finishes. Instance creates the object on first use, and Awake builds its sprite,
 * material and sizing.
 */
using System.Collections;
using UnityEngine;

public class AutoFade : MonoBehaviour
{
	private Material m_Material;

	private int m_LevelIndex;

	private string m_LevelName = string.Empty;

	public bool m_Fading;

	/// <summary>
	/// Set by Awake, so both the lazy getter and a copy placed in a scene end up stored here.
	/// </summary>
	private static AutoFade m_Instance = null;

	public static AutoFade Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new GameObject("AutoFade").AddComponent<AutoFade>();
			}
			return m_Instance;
		}
	}

	public bool getAutoFade()
	{
		return true;
    }

    public static bool Fading
	{
		get
		{
			return Instance.m_Fading;
		}
	}

	private void Awake()
	{
		// Keeps the mask alive through the scene change that Fade triggers.
		DontDestroyOnLoad(this);
		m_Instance = this;

		m_Instance.gameObject.AddComponent<SpriteRenderer>();
		SpriteRenderer mask = m_Instance.GetComponent<SpriteRenderer>();

		mask.sprite = Resources.Load<Sprite>("Images/mask-circle2048");
		mask.sortingOrder = 500;
		mask.gameObject.layer = LayerMask.NameToLayer("UI");
		mask.transform.position = new Vector3(0f, 0f, -9.4f);
		// With no object named UI Camera the mask follows the main camera; otherwise it takes that
		// camera's local z as its depth and parents to it.
		GameObject UICamera = GameObject.Find("UI Camera");
		if (UICamera == null)
		{
			m_Instance.transform.SetParent(Camera.main.transform, true);
		}
		else
		{
			mask.transform.position = new Vector3(0f, 0f, UICamera.camera.transform.localPosition.z);
			m_Instance.transform.SetParent(UICamera.camera.transform, true);
		}


		// Works on a copy of the loaded material, so _Cutoff changes affect only this mask.
		m_Material = new Material(Resources.Load("Shaders/CutOut") as Material);
		m_Instance.renderer.material = m_Material;

		m_Instance.gameObject.AddComponent<ResizeSpriteOnlyToCamera>();
		ResizeSpriteOnlyToCamera resize = m_Instance.GetComponent<ResizeSpriteOnlyToCamera>();
		resize.xScaleMultiplier = 1.6f;
		resize.yScaleMultiplier = 1.6f;
		resize.layoutSprite();
	}

	public static void call()
	{
	}

	private void FadeEquation(float inputMaskAreaSize)
	{
		m_Material.SetFloat("_Cutoff", inputMaskAreaSize);
	}

	private IEnumerator Fade(float aFadeOutTime, float aFadeInTime, Color aColor)
	{
		// Closes in two stages, 1 to 0.05 and then 0.05 to -0.1, each lasting aFadeOutTime, so a
		// time of 0.5 closes the mask in 1 second.
		iTween.ValueTo(m_Instance.gameObject, iTween.Hash("from", 1, "to", 0.05f, "time", aFadeOutTime, "onupdate", "FadeEquation", "onupdatetarget", m_Instance.gameObject, "easetype", "easeOutExpo"));

		yield return new WaitForSeconds(aFadeOutTime);

		iTween.ValueTo(m_Instance.gameObject, iTween.Hash("from", 0.05f, "to", -0.1f, "time", aFadeOutTime, "onupdate", "FadeEquation", "onupdatetarget", m_Instance.gameObject, "easetype", "easeInExpo"));
		yield return new WaitForSeconds(aFadeOutTime);

		if (Camera.main.GetComponent<TiltWindow>())
		{
			Camera.main.GetComponent<TiltWindow>().enabled = false;
		}
		// The mask leaves the camera before the load and is parented to the new scene's
		// Camera.main after the next end of frame, once the load has taken effect.
		m_Instance.transform.SetParent(Camera.main.transform.parent, true);
		m_Instance.transform.localRotation = Quaternion.identity;

		// A back navigation skips recording the current scene in the history.
		if (!DataManager.Instance.backButtonPressed)
		{
			DataManager.Instance.addPrevLevel(Application.loadedLevelName);
		}

		yield return new WaitForEndOfFrame();
		// An empty name selects the stored index, so the string overload given an empty name loads
		// whatever index was last set.
		if (m_LevelName != string.Empty)
		{
			Application.LoadLevel(m_LevelName);
		}
		else
		{
			Application.LoadLevel(m_LevelIndex);
		}

		m_Instance.transform.position = new Vector3(0f, 0f, -9.4f);
		
		yield return new WaitForEndOfFrame();
		m_Instance.transform.SetParent(Camera.main.transform, true);
		m_Instance.transform.localRotation = Quaternion.identity;

		if (Camera.main.GetComponent<TiltWindow>())
		{
			Camera.main.GetComponent<TiltWindow>().enabled = true;
		}

		yield return new WaitForEndOfFrame();
		yield return new WaitForFixedUpdate();
		// Opens in mirror order, -0.1 to 0.05 and then to 1, each stage taking aFadeInTime.
		iTween.ValueTo(m_Instance.gameObject, iTween.Hash("from", -0.1f, "to", 0.05f, "time", aFadeInTime, "onupdate", "FadeEquation", "onupdatetarget", m_Instance.gameObject, "easetype", "easeOutExpo"));

		yield return new WaitForSeconds(aFadeInTime);
		iTween.ValueTo(m_Instance.gameObject, iTween.Hash("from", 0.05f, "to", 1f, "time", aFadeInTime, "onupdate", "FadeEquation", "onupdatetarget", m_Instance.gameObject, "easetype", "easeInExpo"));
		yield return new WaitForSeconds(aFadeInTime);
		// Cleared only here, after the mask is fully open, so LoadLevel ignores calls for the
		// whole transition.
		m_Fading = false;

    }

    private void StartFade(float aFadeOutTime, float aFadeInTime, Color aColor)
	{
		m_Fading = true;
		StartCoroutine(Fade(aFadeOutTime, aFadeInTime, aColor));
	}

	public static void LoadLevel(string aLevelName, float aFadeOutTime, float aFadeInTime, Color aColor)
	{
		if (Fading)
		{
			return;
		}
		Instance.m_LevelName = aLevelName;
		Instance.StartFade(aFadeOutTime, aFadeInTime, aColor);
		// Restores the normal time scale, because the WaitForSeconds steps in Fade run on scaled
		// time and would stall while it is zero.
		Time.timeScale = 1f;
	}

	public static void LoadLevel(int aLevelIndex, float aFadeOutTime, float aFadeInTime, Color aColor)
	{
		if (Fading)
		{
			return;
		}
		Instance.m_LevelName = string.Empty;
		Instance.m_LevelIndex = aLevelIndex;
		Instance.StartFade(aFadeOutTime, aFadeInTime, aColor);
		Time.timeScale = 1f;
	}
}
