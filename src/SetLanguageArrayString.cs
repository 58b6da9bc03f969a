/*
 * At Start, fills a GUIText or TextMesh on this object from a localized string array. It uses
 * either the single entry at ArrayKey or, in number mode, one entry for each decimal digit of
 * ArrayKey.
 */
using UnityEngine;

public class SetLanguageArrayString : MonoBehaviour
{
	public string LocalizationName;
	public int ArrayKey;
	public bool isMesh;
	public bool isNumber;
	private GUIText Text;
	private TextMesh Mesh;

	private void Awake()
	{
		if (!this.isMesh)
		{
			this.Text = this.GetComponent<GUIText>();
		}
		else
		{
			this.Mesh = this.GetComponent<TextMesh>();
		}
	}

	private void Start()
	{
		// A missing component only logs a warning, and an unknown array name leaves the text as it
		// was.
		if (!this.Text && !this.Mesh)
		{
			UnityEngine.Debug.LogWarning("Text object was not found!");
		}
		else if (FPLocalization.Instance.ArrayStrings.ContainsKey(this.LocalizationName))
		{
			if (!this.isMesh)
			{
				if (!this.isNumber)
				{
					this.Text.text = FPLocalization.Instance.ArrayStrings[this.LocalizationName][this.ArrayKey];
				}
				else
				{
					// Each digit is used as an index and appended to the existing text, so
					// ArrayKey 42 appends entry 4 and then entry 2. A negative ArrayKey fails,
					// because its minus sign does not parse.
					for (int i = 0; i < this.ArrayKey.ToString().Length; i++)
					{
						this.Text.text += FPLocalization.Instance.ArrayStrings[this.LocalizationName][int.Parse(this.ArrayKey.ToString()[i].ToString())];
					}
				}
			}
			else if (!this.isNumber)
			{
				this.Mesh.text = FPLocalization.Instance.ArrayStrings[this.LocalizationName][this.ArrayKey];
			}
			else
			{
				for (int j = 0; j < this.ArrayKey.ToString().Length; j++)
				{
					this.Mesh.text += FPLocalization.Instance.ArrayStrings[this.LocalizationName][int.Parse(this.ArrayKey.ToString()[j].ToString())];
				}
			}
		}
	}
}
