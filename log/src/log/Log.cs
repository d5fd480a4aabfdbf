using System;
using System.IO;


namespace log
{
    /*
     *  エラー 記録 クラス
     *  C : class Log
     *  M : void WriteException
     */
    public class Log
    {

        /// <summary>
        /// Holds no state; each WriteException call opens and closes the file on its own.
        /// </summary>
        public Log()
        {
        }

        /// <summary>
        /// 例外の内容を記録する
        /// </summary>
        /// <param name="strException">例外の内容(System.Exception.ToString)</param>
        public void WriteException(string strException)
        {
            try
            {
                // BaseDirectory ends with a separator, so log.txt lands beside the program.
                string path = AppDomain.CurrentDomain.BaseDirectory + "log.txt";
                // AppendText creates the file when absent and keeps earlier entries.
                // using closes the file even when the write fails.
                using (StreamWriter sw = File.AppendText(path))
                {
                    sw.WriteLine(strException);     //　エラーログを指定したファイルに記入する
                }

            }
            catch
            {
                // Rethrows unchanged, so an I/O failure reaches the caller.
                throw;
            }
        }
    }

}
