namespace ContentReader
{
	/// <summary>
	/// What DraggableListView asks of its adapter while a row is dragged: SetBounds moves the dragged
	/// item one place at a time as the snapshot passes a neighbour, and IsSnap is cleared when the
	/// finger lifts, so the adapter shows the dragged row again.
	/// </summary>
	public interface DragAdapter
	{
		void SetBounds(int position1, int position2);

		bool IsSnap
		{
			set;
		}
	}
}
