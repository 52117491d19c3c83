/*
 * On click, captures the current screen into a texture and passes it to the share utility with a
 * fixed caption.
 */
using System.Collections;
using Reseption;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UI
{
	public class SharedBtn : MonoBehaviour
	{
		void Start()
		{
			GetComponent<Button>().onClick.AddListener(OnClick);
		}

		private void OnDestroy()
		{
			GetComponent<Button>().onClick.RemoveListener(OnClick);
		}

		private void OnClick()
		{
			StartCoroutine(SaveScreenshot());
		}

		/// <summary>
		/// Waiting for end of frame lets rendering finish before ReadPixels copies the whole screen
		/// into an RGB24 texture. Apply then uploads the texture before it is shared.
		/// </summary>
		private IEnumerator SaveScreenshot()
		{
			yield return new WaitForEndOfFrame();
			int width = Screen.width;
			int height = Screen.height;
			Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
			tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
			tex.Apply();
			UM_ShareUtility.ShareMedia("", "#WarBoxes", tex);
		}

		void Update()
		{
		}
	}
}
