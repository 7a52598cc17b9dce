namespace TaldaRio.Jobs
{
	/// <summary>
	/// A gate that opens after a given number of knocks, or at once through Open.
	/// </summary>
	public class MultiGate
	{
		private int knocksLeft;

		public MultiGate(int knocks)
		{
			knocksLeft = knocks;
		}

		public bool IsOpen
		{
			get;
			private set;
		}

		public void Open()
		{
			IsOpen = true;
		}

		public void Close()
		{
			IsOpen = false;
		}

		public void Knock()
		{
			if (--knocksLeft <= 0)
			{
				Open();
			}
		}
	}
}
