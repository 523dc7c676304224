/*
 * Records API visit rows and answers queries over them. Each write is followed by clearing cached
 * entries under this class's key prefix. Insert rejects null or excluded pages, fills location
 * fields from an IP lookup, normalises the province and passes each string field through
 * GetLength2 with a per-column limit before storing. Deletes check that rows exist first and clear
 * the cache only after a successful store call. Clear removes old rows in batches of at most 300,
 * and the read methods hand their arguments straight to the generic MySystemDataServiceBase query
 * helpers.
 */
using System;
using System.CodeDom;
using System.Data.Entity.Validation;
using System.Linq;
using System.Linq.Expressions;
using System.Resources;
using Lanravia.DAL;
using Lanravia.Models;
using Lanravia.MySystemData;
using System.Collections.Generic;

namespace Lanravia.BLL
{
	/// <summary>
	/// VisitAnalyticsApiList  管理器，操作数据库和 缓存
	/// </summary>
	public class VisitAnalyticsApiListManager
	{
		/// <summary>
		/// Prefix for cache keys: RemoveCache drops every entry whose key starts with this value
		/// plus an underscore, so all cached results for this entity are discarded together.
		/// </summary>
		static string Command = "VisitAnalyticsApiList";

		/// <summary>
		/// 清空缓存
		/// </summary>
		public static void RemoveCache()
		{
			CacheHelper.RemoveStart(Command + "_");
		}

		#region 增
		/// <summary>
		/// 添加一条新的信息
		/// </summary>
		/// <param name="model"></param>
		/// <returns></returns>
		public static ResultModel Insert(VisitAnalyticsApiList model)
		{
			// The ResultModel carries this entity's command name, and each exit sets a success
			// flag, a numeric code (1000 to 1003 in this method) and a message.
			var result = new ResultModel(Command);
			if(model == null)
			{
				result.Set(false, 1000, "获取信息失败！");
				return result;
			}

			//  检查此类型是否允许访问 
			if(VisitAnalyticsConfigManager.IsRefuseToRecord(model.PageUrl))
			{
				// Exclusion is decided from the raw PageUrl, before it is null-coalesced or passed
				// through GetLength2 below.
				result.Set(false, 1001, "该类型文件访问被排除记录！");
				return result;
			}

			// Location fields come from the IP lookup. When the lookup returns null, each of them
			// becomes an empty string, so later steps never see null here.
			model.AddTime = TimeHelper.Now;
			var ipData = IPAddressHelper.GetAddressDataFromIP(model.ClientIP);
			model.ISP = ipData?.Isp ?? "";
			model.Country = ipData?.Country ?? "";
			model.CountryGroup = ipData?.Country ?? "";
			model.Province = ipData?.Region ?? "";
			model.ProvinceGroup = ipData?.Region ?? "";
			model.City = ipData?.City ?? "";

			// Each string field is null-coalesced and then passed through GetLength2 with the
			// limit for its column. ClientIP reaches this step only after it has already been used
			// for the lookup above.
			model.ClientId = (model.ClientId ?? "").GetLength2(100);
			model.ClientIP = (model.ClientIP ?? "").GetLength2(128);
			model.ISP = (model.ISP ?? "").GetLength2(100);
			model.Country = (model.Country ?? "").GetLength2(50);
			model.Province = (model.Province ?? "").GetLength2(50);
			// CountryGroup is recomputed from the processed Country, replacing the value copied
			// from the lookup a few lines earlier.
			model.CountryGroup = VisitAnalyticsApiDayProvinceGroupManager.GetCountryGroup(model.Country);
			// For the overseas group, ProvinceGroup receives the same literal and Province keeps
			// its lookup text. Otherwise Province is trimmed and then copied into ProvinceGroup.
			if(model.CountryGroup == "海外")
			{
				model.ProvinceGroup = "海外";
			}
			else
			{
				// The suffix calls run from the specific ethnic forms down to the bare "自治区" form.
				// ProvinceGroup is assigned only after all of them have run, so it always matches
				// the final Province.
				model.Province = model.Province.TrimEnd("省");
				model.Province = model.Province.TrimEnd("市");
				model.Province = model.Province.TrimEnd("回族自治区");
				model.Province = model.Province.TrimEnd("壮族自治区");
				model.Province = model.Province.TrimEnd("维吾尔族自治区");
				model.Province = model.Province.TrimEnd("维吾尔自治区");
				model.Province = model.Province.TrimEnd("特别行政区");
				model.Province = model.Province.TrimEnd("自治区");

				model.ProvinceGroup = model.Province;
			}
			// The remaining fields get the same null-coalescing and per-column limit. The URL and
			// user-agent fields get the largest limit, 5000.
			model.City = (model.City ?? "").GetLength2(50);
			model.OperatingSystem = (model.OperatingSystem ?? "").GetLength2(50);
			model.OperatingSystemVersion = (model.OperatingSystemVersion ?? "").GetLength2(50);
			model.Browser = (model.Browser ?? "").GetLength2(50);
			model.BrowserVersion = (model.BrowserVersion ?? "").GetLength2(50);
			model.PageUrl = (model.PageUrl ?? "").GetLength2(200);
			model.Url = (model.Url ?? "").GetLength2(5000);
			model.RefererUrl = (model.RefererUrl ?? "").GetLength2(5000);
			model.UserAgent = (model.UserAgent ?? "").GetLength2(5000);
			// The store returns the new row's ID, and a value above zero is the only success
			// signal. Only then is the cache cleared and the stored model returned as the result
			// data.
			model.ID = VisitAnalyticsApiListServices.Insert(model);
			if(model.ID > 0)
			{
				RemoveCache();

				result.Set(true, 1002, "操作成功！", model);
				return result;

			}
			result.Set(false, 1003, "操作失败！");
			return result;
		}
		#endregion 

		#region 删
		/// <summary>
		/// 删除 指定ID 数据
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public static ResultModel DeletebyId(long id)
		{
			var result = new ResultModel(Command);
			if(GetModelbyId(id) == null)
			{
				// A missing row counts as success (code 3001, data 0), so deleting the same ID
				// twice does not report a failure. The cache is left untouched in that case.
				result.Set(true, 3001, "操作成功！该数据已删除！", 0);
				return result;
			}
			if(VisitAnalyticsApiListServices.DeletebyId(id))
			{
				RemoveCache();
				result.Set(true, 3002, "操作成功！");
				return result;

			}
			result.Set(false, 3003, "操作失败！");
			return result;
		}

		/// <summary>
		/// 批量删除
		/// </summary>
		/// <param name="idlist"></param>
		/// <returns></returns>
		public static ResultModel DeleteList(IList<long> idlist)
		{
			ResultModel result = new ResultModel(Command);
			if(idlist == null || idlist.Count == 0)
			{
				result.Set(false, 3000, "请选择要删除的信息！");
				return result;
			}

			// The lookup only confirms that at least one requested ID exists. The full idlist,
			// including IDs that matched nothing, is still passed to the store. Both empty input
			// and no matches return code 3000.
			var olist = GetAllList(0, li => idlist.Contains(li.ID));
			if(olist == null || olist.Count==0)
			{
				result.Set(false, 3000, "请选择要删除的信息！");
				return result;
			}
			if(VisitAnalyticsApiListServices.DeleteList(idlist))
			{
				RemoveCache();

				result.Set(true, 3004, "操作成功！");
				return result;
			}
			result.Set(false, 3005, "操作失败！");
			return result;
		}

		/// <summary>
		///清除
		/// </summary>
		/// <returns></returns>
		public static long Clear(DateTime currentDay)
		{
			// Fetches at most 300 rows stamped before currentDay, with no ordering given, so a
			// larger backlog needs several calls. The method returns the number of rows deleted,
			// -1 when the store delete fails, and 0 when no row is older than currentDay.
			var list = GetAllList(300, li => li.AddTime < currentDay);
			if(list != null && list.Count > 0)
			{
				if (VisitAnalyticsApiListServices.DeleteList(list.Select(m => m.ID).ToList()))
				{
					RemoveCache();
					return list.Count;
				}
				return -1;
			}
			return 0;
		}
		#endregion 

		#region 查
		/// <summary>
		/// 得到一条信息
		/// </summary>
		/// <param name="ID"></param>
		/// <returns></returns>
		public static VisitAnalyticsApiList GetModelbyId(long ID)
		{
			return VisitAnalyticsApiListServices.GetModelbyId(ID);
		}
		/// <summary>
		/// 得到一条信息
		/// </summary>
		/// <param name="clientIP"></param>
		/// <returns></returns>
		public static VisitAnalyticsApiList GetModelbyIpAddress(string clientIP)
		{
			// Takes one row with a matching ClientIP, ordered by ascending ID, so the lowest ID
			// wins when several rows share an IP. Returns null when nothing matches.
			var list = GetAllList(1, model => model.ClientIP == clientIP, model => model.ID);
			if (list != null && list.Count > 0)
			{
				return list[0];
			}
			else
			{
				return null;
			}
		}
		/// <summary>
		/// 获取列表
		/// </summary>
		/// <param name="pageSize">页大小</param>
		/// <param name="pageIndex">页码</param>
		/// <param name="doCount">输出 数据总数</param>
		/// <param name="linqOrder">排序器</param>
		/// <param name="isDesc">是否倒序 默认为false</param>
		/// <param name="linqWhere">查询条件，为空表示全部 默认为null</param>
		/// <returns></returns>
		public static IList<VisitAnalyticsApiList> GetAllList(int pageSize, int pageIndex, out long doCount, System.Linq.Expressions.Expression<Func<VisitAnalyticsApiList, dynamic>> linqOrder = null, bool isDesc = false, Expression<Func<VisitAnalyticsApiList, bool>> linqWhere = null)
		{
			return MySystemDataServiceBase<VisitAnalyticsApiList>.GetAllList(pageSize, pageIndex, out doCount, linqOrder, isDesc, linqWhere);
		}
		/// <summary>
		/// 获取列表
		/// </summary>
		/// <param name="pageSize">页大小</param>
		/// <param name="pageIndex">页码</param>
		/// <param name="doCount">输出 数据总数</param>
		/// <param name="linqOrder">排序器 可以自己选择顺序或倒序</param>
		/// <param name="linqWhere">查询条件，为空表示全部 默认为null</param>
		/// <returns></returns>
		public static IList<VisitAnalyticsApiList> GetAllList(int pageSize, int pageIndex, out long doCount, Dictionary<Expression<Func<VisitAnalyticsApiList, object>>, bool> linqOrder, Expression<Func<VisitAnalyticsApiList, bool>> linqWhere = null)
		{
			return MySystemDataServiceBase<VisitAnalyticsApiList>.GetAllList(pageSize, pageIndex, out doCount, linqOrder, linqWhere);
		}

		/// <summary>
		/// 获取列表
		/// </summary>
		/// <param name="count">返回列表最大数量 如果需要全部数据，请输入0</param>
		/// <param name="linqWhere">查询条件 为null表示全部</param>
		/// <param name="linqOrder">排序器</param>
		/// <param name="isDesc">是否倒序 默认为false</param>
		/// <returns></returns>
		public static IList<VisitAnalyticsApiList> GetAllList(int count = 0, Expression<Func<VisitAnalyticsApiList, bool>> linqWhere = null, Expression<Func<VisitAnalyticsApiList, dynamic>> linqOrder = null, bool isDesc = false)
		{
			// A count of 0 asks for every matching row. DeleteList depends on this overload with
			// count 0 to see all requested IDs, while Clear and GetModelbyIpAddress pass a
			// positive count.
			return MySystemDataServiceBase<VisitAnalyticsApiList>.GetAllList(count, linqWhere, linqOrder, isDesc);
		}

		/// <summary>
		/// 获取列表
		/// </summary>
		/// <param name="count">返回列表最大数量 如果需要全部数据，请输入0</param>
		/// <param name="linqWhere">查询条件 为null表示全部</param>
		/// <param name="linqOrder">排序器 可以自己选择顺序或倒序</param>
		/// <returns></returns>
		public static IList<VisitAnalyticsApiList> GetAllList(int count, Expression<Func<VisitAnalyticsApiList, bool>> linqWhere, Dictionary<Expression<Func<VisitAnalyticsApiList, dynamic>>, bool> linqOrder)
		{
			return MySystemDataServiceBase<VisitAnalyticsApiList>.GetAllList(count, linqWhere, linqOrder);
		}

		/// <summary>
		/// 获取总数
		/// </summary>
		/// <param name="linqWhere">查询条件，为null表示全部 默认为null</param>
		/// <returns></returns>
		public static long GetCount(Expression<Func<VisitAnalyticsApiList, bool>> linqWhere = null)
		{
			return MySystemDataServiceBase<VisitAnalyticsApiList>.GetCount(linqWhere);
		}

		/// <summary>
		/// 获取去除重复以后的数据
		/// </summary>
		/// <typeparam name="TKey">distinctKeySelector的类型，必须是可以进行比较的数据类型</typeparam>
		/// <typeparam name="TSelect">需要出去数据的类型</typeparam>
		/// <param name="distinctKeySelector">去除重复的列的选择器</param>
		/// <param name="linqWhere">过滤条件</param>
		/// <param name="linqSelect">输出信息选择器</param>
		/// <returns></returns>
		public static IList<TSelect> GetDistinctEntity<TKey, TSelect>(Expression<Func<VisitAnalyticsApiList, TKey>> distinctKeySelector, Expression<Func<VisitAnalyticsApiList, bool>> linqWhere, Expression<Func<IGrouping<TKey, VisitAnalyticsApiList>, TSelect>> linqSelect)
		{
			// Filters first, then groups by the key selector. linqSelect receives each key's
			// group, so the caller decides which row or aggregate represents that key.
			return MySystemDataServiceBase<VisitAnalyticsApiList>.GetDistinctEntity(distinctKeySelector, linqWhere, linqSelect);
		}

		/// <summary>
		/// 获取去除重复以后的数据总数
		/// </summary>
		/// <typeparam name="TKey">distinctKeySelector的类型，必须是可以进行比较的数据类型</typeparam>
		/// <param name="distinctKeySelector">去除重复的列的选择器</param>
		/// <param name="linqWhere">过滤条件</param>
		/// <returns></returns>
		public static long GetDistinctCount<TKey>(Expression<Func<VisitAnalyticsApiList, TKey>> distinctKeySelector, Expression<Func<VisitAnalyticsApiList, bool>> linqWhere = null)
		{
			return MySystemDataServiceBase<VisitAnalyticsApiList>.GetDistinctCount(distinctKeySelector, linqWhere);
		}
		#endregion 

	}
}
