/*
 * Runs the mission briefing panel. SetMainBriefText picks the title and description for the
 * current gamemode and level and adapts them to the language. It then hands the description to a
 * typewriter, which Update reveals one character at a time with a periodic typing sound. Awake
 * publishes the static Instance, and disabling the object clears the description.
 */
using System;
using ArabicSupport;
using UnityEngine;

public class SetBriefText : MonoBehaviour
{
	public static SetBriefText Instance;
	public UILabel BriefTitle;
	public UILabel BriefDescription;
	private int BriefWidth;
	private int LastCharIDTyped;
	private float LastCharTyped;
	private float LastAudioPlayed;
	private string BriefString = string.Empty;
	private string BriefStringProgress = string.Empty;
	private float SecondsBetweenLetter = 0.03f;
	private float SecondsBetweenAudio = 0.09f;

	private void Awake()
	{
		SetBriefText.Instance = this;
		this.BriefWidth = Mathf.RoundToInt(Screen.width / 0.85f);
		this.BriefDescription.text = string.Empty;
	}

	public void SetMainBriefText()
	{
		if (FPLocalization.Instance.ISOLanguage == "ar")
		{
			this.BriefDescription.alignment = NGUIText.Alignment.Right;
		}
		// CurrentLevel counts from 1, so level 3 of gamemode 2 reads entry 2 of
		// "levelTitles_mode2".
		this.BriefTitle.text = FPLocalization.Instance.ArrayStrings["levelTitles_mode" + GamemodeManager.Instance.CurrentGamemode][GamemodeManager.Instance.CurrentLevel - 1];
		this.BriefDescription.text = FPLocalization.Instance.ArrayStrings["levelDescription_mode" + GamemodeManager.Instance.CurrentGamemode][GamemodeManager.Instance.CurrentLevel - 1];
		if (FPLocalization.Instance.ISOLanguage == "ja" || FPLocalization.Instance.ISOLanguage == "zn")
		{
			// For "ja" and "zn", every space becomes a line break, so each space-separated chunk
			// gets its own line.
			this.BriefDescription.text = this.BriefDescription.text.Replace(" ", "\n");
		}
		// ProcessText wraps the label, so processedText holds the wrapped lines; each line is
		// rebuilt with a trailing "\n", and Arabic lines are reshaped one at a time.
		this.BriefDescription.ProcessText();
		string shownText = string.Empty;
		foreach (string line in this.BriefDescription.processedText.Split(new string[] { "\n" }, StringSplitOptions.None))
		{
			string shownLine = line;
			if (FPLocalization.Instance.ISOLanguage == "ar")
			{
				shownLine = ArabicFixer.Fix(line, true, true);
			}
			shownText = shownText + shownLine + "\n";
		}
		this.BriefDescription.text = shownText;
		// Must run last: it moves the finished text into BriefString and blanks the label for
		// Update to retype.
		this.PrepareTyper();
	}

	private void OnDisable()
	{
		this.BriefDescription.text = string.Empty;
	}

	private void PrepareTyper()
	{
		this.LastCharTyped = 0f;
		this.LastCharIDTyped = 0;
		this.BriefString = this.BriefDescription.text;
		this.BriefDescription.text = string.Empty;
		this.BriefStringProgress = string.Empty;
	}

	public void SetLoadingBriefText()
	{
		this.BriefDescription.text = FPLocalization.Instance.GetTS("loadMissionData");
	}

	private void Update()
	{
		// Stops once every character is shown; an empty BriefString never types anything.
		if (this.LastCharIDTyped >= this.BriefString.Length)
		{
			return;
		}
		// Arabic is shown whole at once instead of being typed.
		if (FPLocalization.Instance.ISOLanguage == "ar")
		{
			this.BriefDescription.text = this.BriefString;
			this.LastCharIDTyped = this.BriefString.Length;
			return;
		}
		this.LastCharTyped += Time.deltaTime;
		this.LastAudioPlayed += Time.deltaTime;
		// At most one character per frame; the timer resets to zero rather than carrying the
		// excess, so typing slows at low frame rates.
		if (this.LastCharTyped >= this.SecondsBetweenLetter)
		{
			this.LastCharTyped = 0f;
			char c = this.BriefString.ToCharArray()[this.LastCharIDTyped];
			this.BriefStringProgress += c;
			this.BriefDescription.text = this.BriefStringProgress;
			this.LastCharIDTyped++;
			// The sound plays at most every 0.09 s and is skipped for whitespace, but a whitespace
			// character still resets the sound timer.
			if (this.LastAudioPlayed >= this.SecondsBetweenAudio)
			{
				if (!char.IsWhiteSpace(c))
				{
					SoundHandler.playClip(SoundHandler.self.clip_typewriter, true, false, 1f);
				}
				this.LastAudioPlayed = 0f;
			}
		}
	}
}
