/*
 * Extracts files from an esa package, read as a zip archive through System.IO.Compression.
 * UnzipByFileNames takes the named entries and writes them, without their folders, into one
 * directory. UnzipToDirectory extracts the whole archive and keeps its structure. For component
 * instances, each internal file group gets a subdirectory named by its key under a base directory,
 * is checked to stay beneath that base, and is then extracted by name. Failures come back as false
 * rather than exceptions.
 */
using ComponentsParser;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace ScenarioParser
{
    internal static class Unzipper
    {
        /// <summary>
        /// 指定したファイルを解凍します。
        /// </summary>
        /// <param name="contentFiles">解凍対象のファイル群のパス(*./esaからの相対パスか'\'区切り ex."dir/file1.ext" or "dir\\file1.ext")</param>
        /// <param name="esaPath">esaファイルのパス</param>
        /// <param name="fileLocationDir">解凍したファイルを保存するディレクトリのパス</param>
        /// <returns>成否</returns>
        public static bool UnzipByFileNames(string[] contentFiles, string esaPath, string fileLocationDir)
        {
            // An empty or null list succeeds before the target directory is checked.
            if (contentFiles == null || !contentFiles.Any())
            {
                return true;
            }
            if (string.IsNullOrEmpty(fileLocationDir))
            {
                return false;
            }
            try
            {
                if (!Directory.Exists(fileLocationDir))
                {
                    // A directory created here is not removed if a later step fails.
                    Directory.CreateDirectory(fileLocationDir);
                }
                using (var archive = ZipFile.OpenRead(esaPath))
                {
                    foreach (var file in contentFiles)
                    {
                        var entry = GetEntry(archive, file);
                        if (entry == null)
                        {
                            // A missing entry stops the loop. Files already extracted stay on
                            // disk.
                            return false;
                        }
                        // 解凍したファイルは、ファイル格納位置かつファイル名がインプットマッパツールで指定されたものに変更する
                        var dstPath = Path.Combine(fileLocationDir, Path.GetFileName(file.Replace(@"\", "/")));
                        entry.ExtractToFile(dstPath, true);
                    }
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 指定したディレクトリにフォルダ構造を維持したままファイルを解凍します
        /// </summary>
        /// <param name="esaPath">esaファイルのパス</param>
        /// <param name="destDir">esa内のファイルを解凍するディレクトリのパス</param>
        /// <returns>成否</returns>
        public static bool UnzipToDirectory(string esaPath, string destDir)
        {
            if (string.IsNullOrEmpty(destDir))
            {
                return false;
            }
            // Records whether this call made destDir, so that only a directory created here is
            // deleted on failure. A pre-existing one is left alone.
            bool isCreateNew = false;
            try
            {
                if (!Directory.Exists(destDir))
                {
                    Directory.CreateDirectory(destDir);
                    isCreateNew = true;
                }
                // This overload does not overwrite, so a file that already exists in destDir makes
                // it throw, which gives false.
                ZipFile.ExtractToDirectory(esaPath, destDir);
            }
            catch
            {
                if (isCreateNew && Directory.Exists(destDir))
                {
                    Directory.Delete(destDir, true);
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// zip内の必要なファイルエントリーを取得
        /// 形式に依存しない相対パスを指定し、
        /// '\'区切りのものʼ/'区切りのものの両形式での取得を試みる
        /// </summary>
        /// <param name="aFile">zipファイル。呼出側に開放責任がある</param>
        /// <param name="relativePath">zip含まれるファイルエントリーのパス。'/'区切り、'\'区切りの両形式で指定できる</param>
        private static ZipArchiveEntry GetEntry(ZipArchive aFile, string relativePath)
        {
            // 必ず'/'区切りで指定できるように修正
            // 但し、'\'区切りにしているzipファイルも存在しているので
            // 変換後のパスでファイルエントリを取得出来なかった場合は再度'\'区切りに再変換を行う
            string slashRelativePath = relativePath.Replace(@"\", "/");
            // パスに"./"が含まれていた場合にファイルが読み込めないので"./"を削除
            // http://pro.boxil.jp/question-29528
            if (slashRelativePath.StartsWith("./"))
            {
                // For example, "./dir/a.txt" becomes "dir/a.txt".
                slashRelativePath = slashRelativePath.Substring(2);
            }

            ZipArchiveEntry entry = aFile.GetEntry(slashRelativePath);
            if (entry != null)
            {
                return entry;
            }

            // '\'に変換
            slashRelativePath = slashRelativePath.Replace("/", @"\");
            entry = aFile.GetEntry(slashRelativePath);
            return entry;
        }

        /// <summary>
        /// 指定したコンポーネント達のファイルを解凍する
        /// </summary>
        /// <param name="componentInstances">解凍対象のコンポーネント達</param>
        /// <param name="esaPath">esaファイルのパス</param>
        /// <param name="fileLocationBaseDir">解凍したファイルを保存するディレクトリのパス</param>
        /// <returns>成否</returns>
        internal static bool UnzipByComponentInstances(List<ComponentInstance> componentInstances, string esaPath, string fileLocationBaseDir)
        {
            // TrueForAll stops at the first failing instance, so later instances are not
            // extracted.
            return componentInstances.TrueForAll(compInst => UnzipByComponentInstance(compInst, esaPath, fileLocationBaseDir));
        }

        /// <summary>
        /// 指定したコンポーネントのファイルを解凍する
        /// </summary>
        /// <param name="componentInstance">解凍対象のコンポーネント</param>
        /// <param name="esaPath">esaファイルのパス</param>
        /// <param name="fileLocationBaseDir">解凍したファイルを保存するディレクトリベースのパス</param>
        /// <returns>成否</returns>
        private static bool UnzipByComponentInstance(ComponentInstance componentInstance, string esaPath, string fileLocationBaseDir)
        {
            foreach (KeyValuePair<string, List<string>> componentInternalFile in componentInstance.InternalFiles)
            {
                string fileRef = componentInternalFile.Key;
                string[] contentFiles = componentInternalFile.Value.ToArray();

                // 解凍したファイルは、ファイル格納位置ベースのパス + uid
                var dstDir = Path.Combine(fileLocationBaseDir, fileRef);
                // Rejects keys that leave the base directory. For example, base "/tmp/x" with key
                // "../y" gives "/tmp/y/", which does not start with "/tmp/x/".
                if (!IsUnderDirectory(fileLocationBaseDir, dstDir))
                    return false;
                if (!UnzipByFileNames(contentFiles, esaPath, dstDir))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// 指定したパスがベースディレクトリ配下にあるかを判定する
        /// </summary>
        /// <param name="baseDir">ベースディレクトリのパス</param>
        /// <param name="path">判定対象のパス</param>
        /// <returns>配下にある場合true</returns>
        private static bool IsUnderDirectory(string baseDir, string path)
        {
            try
            {
                char[] separators = { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
                // Both paths end with one separator, so "/tmp/xy" does not count as being under
                // "/tmp/x". An empty base means the current directory, and the comparison ignores
                // case.
                string fullBase = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir).TrimEnd(separators) + Path.DirectorySeparatorChar;
                string fullPath = Path.GetFullPath(path).TrimEnd(separators) + Path.DirectorySeparatorChar;
                return fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                // Paths that GetFullPath rejects count as not being under the base.
                return false;
            }
        }
    }
}
