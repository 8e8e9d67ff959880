/*
 * A FIFO queue built from a chain of fixed-size arrays, with no locking. Enqueue fills the last
 * block and chains a new one when it is full. Dequeue moves past drained blocks and reads from the
 * first one. With allocSize 2, enqueuing a, b and c gives blocks [a,b] and [c]. The first block is
 * left behind once a and b have been taken.
 */
using System;

public class LocklessQueue<TYPE> : IQueue<TYPE>
{
    private readonly int _allocSize;
    private Item _first;
    private Item _last;

    private class Item
    {
        private int _pos;
        private int _count;
        private readonly TYPE[] _values;

        public Item Next;
        public Item(int capacity)
        {
            _pos = _count = 0;
            _values = new TYPE[capacity];
            Next = null;
        }

        public bool IsValid
        {
            get
            {
                // Slots from _pos up to _count still hold unread values.
                return _pos < _count;
            }
        }
        public bool PutValue(TYPE value)
        {
            if (_count < _values.Length)
            {
                _values[_count++] = value;
                return true;
            }
            return false;
        }
        public TYPE TakeValue()
        {
            int pos = _pos++;
            TYPE result = _values[pos];
            // Clears the slot so the queue no longer holds a reference to the value.
            _values[pos] = default(TYPE);
            return result;
        }
    }

    public LocklessQueue(int allocSize)
    {
        // A size below 1 becomes 1, so every block can hold at least one value.
        _allocSize = Math.Max(1, allocSize);
        _first = _last = new Item(_allocSize);
    }

    public bool IsEmpty
    {
        get
        {
            while (!_first.IsValid && _first.Next != null)
            {
                _first = _first.Next;
            }
            return !_first.IsValid;
        }
    }
    public void Enqueue(TYPE value)
    {
        if (!_last.PutValue(value))
        {
            Item next = new Item(_allocSize);
            next.PutValue(value);
            _last.Next = next;
            _last = next;
        }
    }
    public TYPE Dequeue()
    {
        while (!_first.IsValid && _first.Next != null)
        {
            _first = _first.Next;
        }
        if (!_first.IsValid)
        {
            // Thrown when the queue has no values left; callers check IsEmpty or count first.
            throw new InvalidOperationException();
        }
        return _first.TakeValue();
    }
	
	/// <summary>
	/// Reports only whether any value is left: 1 if so, 0 if not.
	/// </summary>
	public int count()
	{
		while (!_first.IsValid && _first.Next != null)
		{
			_first = _first.Next;	
		}
		
		return _first.IsValid ? 1 : 0;
	}

}
