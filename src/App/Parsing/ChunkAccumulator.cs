/*
 * Stores appended byte ranges in a list of arrays that all have the length chunkSize, filling the
 * last partly used array before allocating new ones, and later copies them in order into one array
 * of the appended length. Append is the only method that adds chunks and grows totalLength.
 * ToArray reads both without changing them, and Reset empties both so the instance can be reused.
 */
using System;
using System.Collections.Generic;

namespace App.Parsing{

    // 将写入的字节按固定大小的块保存，需要时再拼接成一个完整的数组
    internal sealed class ChunkAccumulator{

        /// <summary>
        /// Every stored chunk is allocated with this length, and totalLength modulo this value
        /// gives how full the last chunk is.
        /// </summary>
        private int chunkSize;
        /// <summary>
        /// Counts appended bytes rather than chunk capacity, so ToArray sizes its result by it.
        /// </summary>
        private int totalLength;
        private List<byte[]> chunks = new List<byte[]>();

        public ChunkAccumulator(int chunkSize){
            this.chunkSize = chunkSize;
        }

        // 追加 buffer 中从 offset 开始的 count 个字节
        public void Append(byte[] buffer, int offset, int count){
            if (count <= EmbeddedResourceReader.ReadInt32(3360)){
                return;
            }

            int position = EmbeddedResourceReader.ReadInt32(3364);
            int length = EmbeddedResourceReader.ReadInt32(3368);
            int copied = EmbeddedResourceReader.ReadInt32(3372);
            byte[] chunk = ByteArrayHolder.Value;

            // Offset inside the last chunk: with chunkSize 4 and totalLength 6 this is 2, so new
            // bytes continue in the second chunk.
            position = totalLength % chunkSize;
            if (position == 0){
                // At a chunk boundary, a buffer whose length equals chunkSize and is appended
                // whole becomes one new chunk without entering the loop.
                if (chunkSize == (int)ByteArrayLength.GetLength(buffer)){
                    if (count == (int)ByteArrayLength.GetLength(buffer)){
                        chunk = ByteArrayFactory.CreateArray(chunkSize);
                        Buffer.BlockCopy(buffer, EmbeddedResourceReader.ReadInt32(3376),
                            chunk, EmbeddedResourceReader.ReadInt32(3380), chunkSize);
                        chunks.Add(chunk);
                        totalLength += count;
                        return;
                    }
                }
            }
            else{
                // A partly filled chunk is reused, so the loop writes into an array already in the
                // list.
                chunk = chunks[chunks.Count - EmbeddedResourceReader.ReadInt32(3384)];
            }

            do{
                if (position == 0){
                    chunk = ByteArrayFactory.CreateArray(chunkSize);
                }

                if (position > EmbeddedResourceReader.ReadInt32(3388) && chunkSize - position < count){
                    length = chunkSize - position;
                }
                else if (copied + chunkSize <= count){
                    length = chunkSize;
                }
                else{
                    length = count - copied;
                }

                Buffer.BlockCopy(buffer, copied + offset, chunk, position, length);

                // Only chunks created in this pass are added, so a reused chunk is not listed
                // twice.
                if (position == 0){
                    chunks.Add(chunk);
                }

                copied += length;
                position = EmbeddedResourceReader.ReadInt32(3392);
            } while (copied < count);

            // Updated after the loop, so position above reflects the state before this call.
            totalLength += count;
        }

        // 将所有块拼接为一个数组返回
        public byte[] ToArray(){
            int position = EmbeddedResourceReader.ReadInt32(3396);
            int length = EmbeddedResourceReader.ReadInt32(3400);
            byte[] result = ByteArrayFactory.CreateArray(totalLength);
            byte[] chunk = ByteArrayHolder.Value;

            int index = EmbeddedResourceReader.ReadInt32(3404);
            for (int count = chunks.Count; index < count; index += EmbeddedResourceReader.ReadInt32(3412)){
                // Each chunk supplies chunkSize bytes except the last, which supplies the rest:
                // totalLength 10 with chunkSize 4 copies 4, 4, then 2.
                if (position + chunkSize <= totalLength){
                    length = chunkSize;
                }
                else{
                    length = totalLength - position;
                }

                chunk = chunks[index];
                Buffer.BlockCopy(chunk, EmbeddedResourceReader.ReadInt32(3408), result, position, length);
                position += length;
            }

            return result;
        }

        // 清空已保存的数据
        public void Reset(){
            totalLength = EmbeddedResourceReader.ReadInt32(3416);
            chunks.Clear();
        }
    }
}
