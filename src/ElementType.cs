/// <summary>
/// The ring layouts that CreateBlockandBall builds.
/// </summary>
public enum ElementType
{
	FullBlock,
	BlockandBall,
	NoBlockBall,
	FullBlockLong,
	BlockLongandBall,
	NoBlockLongBall,
	BlockBox,
	BlockCross
}
