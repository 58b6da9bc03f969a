/*
 * At Start, sets a UILabel or TextMesh on this object to a localized string, optionally
 * uppercased. It wraps the string in GlobalPrepend and GlobalAppend, whose digits are swapped for
 * entries of the "numbers" array. With custom1, the lookup key comes from the handedness setting
 * instead of LocalizationName.
 */
using System;
using UnityEngine;

public class SetLanguageString : MonoBehaviour
{
	public string LocalizationName;
	public string GlobalAppend;
	public string GlobalPrepend;
	public bool isMesh;
	public bool forceUpper;
	public bool custom1;
	public bool AppPrepIgnoreTranslations;
	private UILabel Text;
	private TextMesh Mesh;

	private void Awake()
	{
		if (!this.isMesh)
		{
			this.Text = this.GetComponent<UILabel>();
		}
		else
		{
			this.Mesh = this.GetComponent<TextMesh>();
		}
	}

	private void Start()
	{
		if (!this.Text && !this.Mesh)
		{
			UnityEngine.Debug.LogWarning("Text object was not found!");
		}
		else
		{
			if (this.custom1)
			{
				// Replaces any key set in the inspector: right-handed and any other non-left mode
				// both use "pauseRightHand".
				this.LocalizationName = ((Persistent.Instance.HandedMode != Motorcycle_Controller.ControlStyle.Left) ? "pauseRightHand" : "pauseLeftHand");
			}
			string prefix = string.Empty;
			string appendStr = string.Empty;
			// When AppPrepIgnoreTranslations is set, prefix and suffix both stay empty, so
			// GlobalPrepend and GlobalAppend are not added at all.
			if (!this.AppPrepIgnoreTranslations)
			{
				if (this.GlobalAppend != string.Empty)
				{
					for (int i = 0; i < this.GlobalAppend.ToString().Length; i++)
					{
						if (char.IsDigit(this.GlobalAppend[i]))
						{
							// Each digit maps to its localized numeral and any other character is
							// copied, so "x2" becomes "x" followed by numbers entry 2.
							appendStr += FPLocalization.Instance.ArrayStrings["numbers"][int.Parse(this.GlobalAppend[i].ToString())];
						}
						else
						{
							appendStr += this.GlobalAppend[i].ToString();
						}
					}
				}
				if (this.GlobalPrepend != string.Empty)
				{
					for (int j = 0; j < this.GlobalPrepend.ToString().Length; j++)
					{
						if (char.IsDigit(this.GlobalPrepend[j]))
						{
							prefix += FPLocalization.Instance.ArrayStrings["numbers"][int.Parse(this.GlobalPrepend[j].ToString())];
						}
						else
						{
							prefix += this.GlobalPrepend[j].ToString();
						}
					}
				}
			}
			// A key missing from TextStrings leaves the text untouched, and the prefix and suffix
			// are dropped too.
			if (FPLocalization.Instance.TextStrings.ContainsKey(this.LocalizationName))
			{
				if (!this.isMesh)
				{
					this.Text.text = FPLocalization.Instance.GetTS(this.LocalizationName);
					// Uppercasing happens before the prefix and suffix are attached, so they keep
					// their own case.
					if (this.forceUpper)
					{
						this.Text.text = this.Text.text.ToUpper();
					}
					this.Text.text = prefix + this.Text.text + appendStr;
				}
				else
				{
					this.Mesh.text = FPLocalization.Instance.GetTS(this.LocalizationName);
					if (this.forceUpper)
					{
						this.Mesh.text = this.Mesh.text.ToUpper();
					}
					this.Mesh.text = prefix + this.Mesh.text + appendStr;
				}
			}
		}
	}
}
