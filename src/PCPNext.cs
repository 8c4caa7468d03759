//------------------------------------------------------------------------------
// 
// PCPNext
//
// Node structure for AI to determine next move
//

namespace WpfApplication2
{
	/// <summary>
	/// One candidate move for the AI: the board it gives, with source, destination and captured
	/// squares.
	/// </summary>
	class PCPNext
	{
		public PCPBoard board;

		public int src;
		public int dst;
		public int capt;

		public PCPNext(PCPBoard board, int src, int dst, int capt)
		{
			this.board = board;
			this.src = src;
			this.dst = dst;
			this.capt = capt;
		}
	}
}
