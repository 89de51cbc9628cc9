/*
 * Implements ITemplateResource by loading a config table's text from disk. ReadFromFile swaps .zip
 * for .csv, resolves the name under a configData folder against the working directory and returns
 * the whole file. When the file is missing, it logs an error and returns an empty string.
 */
using DogSE.Library.Log;
using System;
using DogSE.Library.Serialize;
using System.Xml.Serialization;
using System.IO;
using System.IO.Compression;

namespace Adventure.Client.Entity.Template
{
    class TemplateResource : ITemplateResource
    {
        public string ReadFromFile(string fileName)
        {
            //读取csv zip文件
            fileName = fileName.Replace(".zip", ".csv");

            var dir = System.IO.Path.Combine("configData", fileName);
            var dirInfo = new System.IO.FileInfo(dir);

            string fullName = dirInfo.FullName;
            if (System.IO.File.Exists(fullName))
            {
                using (System.IO.StreamReader reader = new System.IO.StreamReader(fullName))
                {
                    return reader.ReadToEnd();
                }
                
            }
            Logs.Error("Can't find config file {0}  fullName={1}", fileName, fullName);
            return string.Empty;
        }
    }
}
