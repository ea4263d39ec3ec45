/*
 * Exposes a training queue's counts, used and free space and total time, and walks its nodes with
 * a LinkedList enumerator. Each node carries a unit type id, a number and the time left on its
 * current unit.
 */
using System.Collections.Generic;

public interface IUnitTrainingQueue
{
    int Count { get; }

    bool WaitingForExtraSpace { get; }

    int SpaceAvailableInQueue { get; }

    int SpaceUsedInQueue { get; }

    int TotalTrainingTime { get; }

    LinkedList<IUnitTrainingQueueNode>.Enumerator GetEnumerator();
}

public interface IUnitTrainingQueueNode
{
    int UnitTypeID { get; set; }

    int Number { get; set; }

    float TimeLeftToTrainCurrentUnit { get; set; }
}
