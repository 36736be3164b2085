/// <summary>
/// Eight values; SEQ_1_1 to SEQ_1_3 take 0 to 2, so SEQ_6 is 7.
/// </summary>
public enum ListeningSequenceType
{

	SEQ_1_1,

	SEQ_1_2,

	SEQ_1_3,

	SEQ_2,

	SEQ_3,

	SEQ_4,

	SEQ_5,

	SEQ_6
}
