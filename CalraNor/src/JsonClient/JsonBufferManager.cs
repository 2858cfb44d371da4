using System;
using System.Collections.Generic;
using System.Net.Sockets;

namespace CalraNor.JsonClient
{
    /// <summary>
    /// Hands out fixed-size slices of one shared byte array to SocketAsyncEventArgs, reusing freed
    /// offsets before carving new ones.
    /// </summary>
    internal class JsonBufferManager
    {
        /// <summary>
        /// The numbers of bytes.
        /// </summary>
        private int numBytes;

        /// <summary>
        /// The byte[] buffer.
        /// </summary>
        private byte[] contentbuffer;


        /// <summary>
        /// The index of free buffer int stack.
        /// </summary>
        private Stack<int> freeIndexPool;

        /// <summary>
        /// The current index.
        /// </summary>
        private int currentIndex;

        /// <summary>
        /// Size of the buffer.
        /// </summary>
        private int bufferSize;

        /// <summary>
        /// totalBytes should be a multiple of _bufferSize, otherwise the tail that is smaller than
        /// one slice is never used.
        /// </summary>
        public JsonBufferManager(int totalBytes, int _bufferSize)
        {
            numBytes = totalBytes;
            currentIndex = 0;
            bufferSize = _bufferSize;
            freeIndexPool = new Stack<int>();
        }

        /// <summary>
        /// Init the buffer.
        /// </summary>
        public void InitBuffer()
        {
            contentbuffer = new byte[numBytes];
        }

        /// <summary>
        /// To set a buffer for SocketAsyncEventArgs.
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public bool SetBuffer(SocketAsyncEventArgs args)
        {
            bool result = false;
            try
            {
                // Freed offsets are reused first, so the backing array never grows.
                if (this.freeIndexPool.Count > 0)
                {
                    args.SetBuffer(contentbuffer, this.freeIndexPool.Pop(), bufferSize);
                }
                else
                {
                    // Refuses a new slice once it would run past the end; with 2048 total and 1024
                    // per slice, offsets 0 and 1024 are handed out and the third request returns
                    // false.
                    if ((numBytes - bufferSize) < currentIndex)
                    {
                        return false;
                    }
                    args.SetBuffer(contentbuffer, currentIndex, bufferSize);
                    currentIndex += bufferSize;
                }
                result = true;
            }
            catch (Exception ex)
            {
                Common.Log.Logger.LogError("BufferManager.SetBuffer", "Catch an exception:" + ex.Message);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Free the buffer.
        /// </summary>
        /// <param name="args"></param>
        public void FreeBuffer(SocketAsyncEventArgs args)
        {
            // The offset is pushed back without any check, so freeing the same args twice puts one
            // slice into the pool twice.
            this.freeIndexPool.Push(args.Offset);
            args.SetBuffer(null, 0, 0);//清空SocketAsyncEventArgs的缓冲区信息
        }

    }
}
