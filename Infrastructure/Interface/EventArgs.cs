/*
 * An EventArgs carrying one value of type T, fixed at construction.
 */
using System;

namespace CABCommand.Infrastructure.Interface
{
    public class EventArgs<T> : EventArgs
    {
        public EventArgs(T data)
        {
            Data = data;
        }

        public T Data { get; private set; }
    }
}
