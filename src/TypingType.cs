// How DialogSystem shows a line.
public enum TypingType
{
	NONE,		// 한 번에 전부
	CHARACTOR,	// 한 글자씩
	WORD,		// 한 단어씩
}
