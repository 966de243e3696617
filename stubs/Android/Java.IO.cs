// Stand-in for Mono.Android's Java.IO: files on the host's file system (File, FileReader, FileWriter, IOException).
using System.IO;
using System.Text;

namespace Java.IO
{
    public class IOException : Java.Lang.Exception
    {
        public IOException(string message) : base(message) { }
    }

    public class File : Java.Lang.Object
    {
        readonly string path;

        public File(string path)
        {
            this.path = path;
        }

        public File(File parent, string child)
        {
            path = parent == null ? child : Path.Combine(parent.path, child);
        }

        public string AbsolutePath => Path.GetFullPath(path);

        public bool IsDirectory => Directory.Exists(path);

        public bool Exists()
        {
            return System.IO.File.Exists(path) || Directory.Exists(path);
        }

        public long Length()
        {
            return System.IO.File.Exists(path) ? new FileInfo(path).Length : 0;
        }

        public bool Mkdirs()
        {
            if (Exists())
                return false;
            try
            {
                Directory.CreateDirectory(path);
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        public bool CreateNewFile()
        {
            if (Exists())
                return false;
            try
            {
                using (new FileStream(path, FileMode.CreateNew)) { }
                return true;
            }
            catch (System.Exception e) when (e is System.IO.IOException || e is System.UnauthorizedAccessException)
            {
                throw new IOException(e.Message);
            }
        }

        public bool Delete()
        {
            try
            {
                if (System.IO.File.Exists(path))
                {
                    System.IO.File.Delete(path);
                    return true;
                }
                if (Directory.Exists(path))
                {
                    Directory.Delete(path, false);
                    return true;
                }
            }
            catch (System.Exception)
            {
            }
            return false;
        }

        public override string ToString()
        {
            return path;
        }
    }

    public class FileReader : Java.Lang.Object
    {
        readonly string content;
        int position;

        public FileReader(File file)
        {
            try
            {
                content = System.IO.File.ReadAllText(file.AbsolutePath, Encoding.UTF8);
            }
            catch (System.Exception e) when (e is System.IO.IOException || e is System.UnauthorizedAccessException)
            {
                // A missing file ends up as a plain IOException here, not the
                // FileNotFoundException that Java's FileReader throws. The whole file is also read
                // as UTF-8 when the reader is created.
                throw new IOException(e.Message);
            }
        }

        public int Read(char[] buffer)
        {
            if (position >= content.Length)
                return -1;
            int count = System.Math.Min(buffer.Length, content.Length - position);
            content.CopyTo(position, buffer, 0, count);
            position += count;
            return count;
        }
    }

    public class FileWriter : Java.Lang.Object
    {
        readonly StreamWriter writer;

        public FileWriter(File file)
        {
            try
            {
                writer = new StreamWriter(file.AbsolutePath, false, new UTF8Encoding(false));
            }
            catch (System.Exception e) when (e is System.IO.IOException || e is System.UnauthorizedAccessException)
            {
                throw new IOException(e.Message);
            }
        }

        public void Write(string str)
        {
            writer.Write(str);
        }

        public void Close()
        {
            writer.Dispose();
        }
    }

    public class FileNotFoundException : IOException
    {
        public FileNotFoundException(string message) : base(message) { }
    }
}
