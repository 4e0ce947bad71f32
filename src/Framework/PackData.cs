/*
 * Holds one group of download entries as a list plus lookups by file, directory, category and tag.
 * File and directory keys ignore case, while category and tag keys are case-sensitive. Clear
 * empties all five collections but leaves the entries themselves untouched.
 */
using System;
using System.Collections.Generic;
namespace Framework
{
    /// <summary>
    /// ダウンロード情報
    /// </summary>
	public class PackData
	{
		public List<DownloadData> data_list = new List<DownloadData>();
		public Dictionary<string, DownloadData> data_dic = new Dictionary<string, DownloadData>(StringComparer.OrdinalIgnoreCase);
		public Dictionary<string, List<DownloadData>> directory_dic = new Dictionary<string,List<DownloadData>>(StringComparer.OrdinalIgnoreCase);
		public Dictionary<string, List<DownloadData>> category_dic = new Dictionary<string, List<DownloadData>>();
		public Dictionary<string, List<DownloadData>> tag_dic = new Dictionary<string, List<DownloadData>>();
		public void Clear()
		{
			data_list.Clear();
			data_dic.Clear();
			directory_dic.Clear();
			category_dic.Clear();
			tag_dic.Clear();
		}
	}
}
