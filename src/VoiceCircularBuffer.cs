/*
 * Holds up to a fixed number of items in a ring, overwriting the oldest when full. head is the
 * next slot to write and tail is the oldest stored item. Add and Remove move them forward with
 * wraparound, and NextIndex lets callers walk from an index toward head over the raw Data array.
 */
using System;

/// <summary>
/// 语音循环缓存
/// </summary>
public class VoiceCircularBuffer<T>
{
    /// <summary>
    /// 最大长度
    /// </summary>
    private int capacity;

    /// <summary>
    /// 当前元素个数
    /// </summary>
    private int count;

    /// <summary>
    /// 头
    /// </summary>
    private int head;

    /// <summary>
    /// 尾
    /// </summary>
    private int tail;

    /// <summary>
    /// 缓存的数据
    /// </summary>
    private T[] buffer;

    public bool HasItems
    {
        get
        {
            return count > 0;
        }
    }
    /// <summary>
    /// 尾索引
    /// </summary>
    public int TailIndex {

        get
        {
            return this.tail;
        }
    }
    /// <summary>
    /// 获取缓存数据
    /// </summary>
    public T[] Data
    {
        get
        {
            return this.buffer;
        }
    }
    /// <summary>
    /// 获取数据大小
    /// </summary>
    public int Count
    {
        get
        {
            return this.count;
        }
    }
    /// <summary>
    /// 获取数据容量
    /// </summary>
    public int Capacity
    {
        get
        {
            return this.capacity;
        }
    }

    //构造方法
    public VoiceCircularBuffer(int maxCapacity)
    {
        this.capacity = maxCapacity;
        this.buffer = new T[capacity];
    }

    /// <summary>
    /// 添加
    /// </summary>
    public void Add(T item)//如果当前已经有数据位于最后一位
    {
        // Full means head has caught up with tail, so tail moves past the oldest item before it is
        // overwritten. With capacity 3 holding a, b, c and head=tail=0, adding d writes slot 0 and
        // moves both to 1, and Remove then returns b.
        if (this.count == this.capacity && this.head == this.tail)
        {
            this.tail++;
            if (this.tail == this.capacity)
            {
                this.tail = 0;
            }
        }
        this.buffer[this.head] = item;
        this.head++;
        if (this.head == this.capacity)
        {
            this.head = 0;
        }
        this.count = Math.Min(this.capacity, this.count + 1);
    }

    /// <summary>
    /// 获取缓存数据
    /// </summary>
    public T Remove()
    {
        if (this.count == 0)
        {
            throw new ArgumentOutOfRangeException();
        }
        T result = this.buffer[this.tail];
        this.tail++;
        if (this.tail == this.capacity)
        {
            this.tail = 0;
        }
        this.count--;
        return result;
    }
    /// <summary>
    /// Steps value one slot with wraparound and returns false once it lands on head, the first slot
    /// past the newest item.
    /// </summary>
    public bool NextIndex(ref int value)
    {
        value++;
        if (value == this.capacity)
        {
            value = 0;
        }
        return value != this.head;
    }
}
