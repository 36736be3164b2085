/// <summary>
/// Holds one vocabulary item, with its word and meaning fixed at construction, plus the round state
/// a game keeps for it: sequence counters, star counts, score, the expected answer, three sequence
/// flags and three game-type flags. The constructor zeroes both counters and starts at sequence
/// one. init() returns every field except oxValue to its default, leaving only isSequence01 true.
/// </summary>
public class VocaGameInfo {
	string word;
	string mean; // 의미

	public VocaGameInfo(string word, string mean) {
		this.word = word;
		this.mean = mean;
		this.sequence_1_count	= 0;
		this.sequence_2_count	= 0;
		this.isSequence01 = true;
	}

	public void init() {
		this.sequence_1_count 	= 0;
		this.sequence_2_count 	= 0;
		this.starCount			= 0;
		this.fStarCount 		= 0;
		this.score				= 0;
		this.correctValue		= "";
		this.isSequence01 		= true;
		this.isSequence02 		= false;
		this.isSequence03 		= false;
		this.is3btnSpellGame	= false;
		this.isMeanGame			= false;
		this.isSpellGame		= false;
	}

	public int sequence_1_count {
		get; set;
	}

	public int sequence_2_count {
		get; set;
	}

	public int starCount {
		get; set;
	}

	public float fStarCount {
		get; set;
	}

	public int score {
		get; set;
	}

	public string getWord() {
		return word;
	}

	public string getMean() {
		return mean;
	}

	public string correctValue {
		get; set;
	}

	public bool isSequence01 {
		get; set;
	}

	public bool isSequence02 {
		get; set;
	}

	public bool isSequence03 {
		get; set;
	}

	public string oxValue {
		get; set;
	}

	public bool isMeanGame {
		get; set;
	}

	public bool isSpellGame {
		get; set;
	}

	public bool is3btnSpellGame {
		get; set;
	}
}
