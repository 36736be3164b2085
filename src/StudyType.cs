/*
 * Names the kinds of study, with All first at value 0, each paired with display text.
 */
using System.ComponentModel;

public enum StudyType
{
	[Description("All")]
	All,
	[Description("Vocabulary")]
	Vocabulary,
	[Description("Sentence Making")]
	SentenceMaking,
	/// <summary>
	/// The display text differs from the member name here, reading "Listen &amp; Speaking".
	/// </summary>
	[Description("Listen & Speaking")]
	ListenNSpeaking,
	[Description("Listening")]
	Listening,
	[Description("Dictation")]
	Dictation,
	[Description("SpeedVoca")]
	SpeedVoca,
}
