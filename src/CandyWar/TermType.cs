/*
 * Enum listing three kinds of term: text, sprite and font.
 */
namespace CandyWar
{
	public enum TermType
	{
		Text,
		Sprite,
		Font,
	}
}
