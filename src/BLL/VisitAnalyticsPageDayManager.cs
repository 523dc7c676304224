/*
 * Builds one summary row per calendar day from page visit rows and serves day ranges of those
 * summaries. InsertOrUpdate counts the day's page views, distinct IPs and distinct client IDs
 * through VisitAnalyticsPageListManager, and copies the previous day's totals from stored
 * summaries. It then deletes any existing rows for that day and inserts a fresh one.
 * GetAllListByDay returns one entry per day in a range, filling gaps with unsaved placeholders and
 * queuing missing or duplicated days for InsertOrUpdate. Successful writes clear cached entries
 * sharing this class's key prefix.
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
	/// VisitAnalyticsPageDay  管理器，操作数据库和 缓存
	/// </summary>
	public class VisitAnalyticsPageDayManager
	{
		static string Command = "VisitAnalyticsPageDay";

		/// <summary>
		/// 清空缓存
		/// </summary>
		public static void RemoveCache()
		{
			CacheHelper.RemoveStart(Command + "_");
		}

		#region 增
		/// <summary>
		/// 初始化或者更新记录
		/// </summary>
		/// <param name="currentDay"></param>
		/// <returns></returns>
		public static ResultModel InsertOrUpdate(DateTime currentDay)
		{
			var result = new ResultModel(Command);

			// Normalising to midnight makes AnalyticsDay match stored day keys and sets up the
			// half-open window below. For example, the 10th at 15:30 becomes the 10th at 00:00,
			// and the counts cover the 10th at 00:00 up to, but not including, the 11th at 00:00.
			currentDay = currentDay.Date;

			var model = new VisitAnalyticsPageDay();
			model.AnalyticsDay = currentDay;
			var minDay = currentDay.Date;
			var maxDay = currentDay.AddDays(1).Date;
			model.PageViews = VisitAnalyticsPageListManager.GetCount(m => m.AddTime >= minDay && m.AddTime < maxDay);
			// IPViews and ClientIdViews count distinct values within the same window. One visitor
			// with 5 page rows adds 5 to PageViews but only 1 to each distinct count.
			model.IPViews = VisitAnalyticsPageListManager.GetDistinctCount(m => m.ClientIP, m => m.AddTime >= minDay && m.AddTime < maxDay);
			model.ClientIdViews = VisitAnalyticsPageListManager.GetDistinctCount(m => m.ClientId, m => m.AddTime >= minDay && m.AddTime < maxDay);

			// This window covers only the previous day. If several summary rows exist for it,
			// their totals are added together; if none exist, each Sum yields 0.
			minDay = currentDay.Date.AddDays(-1);
			maxDay = currentDay.Date;
			var lastDayList = GetAllList(0, m => m.AnalyticsDay >= minDay && m.AnalyticsDay < maxDay);
			if (lastDayList != null)
			{
				model.YesterdayPageViews = lastDayList.Where(m => m.AnalyticsDay == currentDay.AddDays(-1)).Sum(m => m.PageViews);
				model.YesterdayIPViews = lastDayList.Where(m => m.AnalyticsDay == currentDay.AddDays(-1)).Sum(m => m.IPViews);
				model.YesterdayClientIdViews = lastDayList.Where(m => m.AnalyticsDay == currentDay.AddDays(-1)).Sum(m => m.ClientIdViews);
			}

			model.AddTime = TimeHelper.Now;
			// Existing rows for the day are deleted before the insert, so calling this again
			// replaces the summary instead of editing it. An empty list makes DeleteList return
			// early with code 3000 without calling the store.
			var list = GetAllList(0, m => m.AnalyticsDay == currentDay );
			if(list != null)
			{
				DeleteList(list.Select(m => m.ID).ToList());
			}
			// A positive ID is the only success signal; only then is the cache cleared and the new
			// summary returned as result data.
			model.ID = VisitAnalyticsPageDayServices.Insert(model);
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
				// A missing row counts as success, so a repeated delete of the same ID still
				// reports success and leaves the cache untouched.
				result.Set(true, 3001, "操作成功！该数据已删除！", 0);
				return result;
			}
			if(VisitAnalyticsPageDayServices.DeletebyId(id))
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

			// This only confirms that at least one requested ID exists before the whole idlist is
			// handed to the store.
			var olist = GetAllList(0, li => idlist.Contains(li.ID));
			if(olist == null || olist.Count==0)
			{
				result.Set(false, 3000, "请选择要删除的信息！");
				return result;
			}
			if(VisitAnalyticsPageDayServices.DeleteList(idlist))
			{
				RemoveCache();

				result.Set(true, 3004, "操作成功！");
				return result;
			}
			result.Set(false, 3005, "操作失败！");
			return result;
		}
		#endregion 

		#region 查
		/// <summary>
		/// 得到一条信息
		/// </summary>
		/// <param name="ID"></param>
		/// <returns></returns>
		public static VisitAnalyticsPageDay GetModelbyId(long ID)
		{
			return VisitAnalyticsPageDayServices.GetModelbyId(ID);
		}

		/// <summary>
		/// 得到一条信息
		/// </summary>
		/// <param name="day"></param>
		/// <returns></returns>
		public static VisitAnalyticsPageDay GetModelbyDate(DateTime day)
		{
			day = day.Date;
			// The argument is reduced to its date first, so a time of day still matches the stored
			// key. The lowest ID wins if the day has several rows.
			var list = GetAllList(1, model => model.AnalyticsDay == day, model => model.ID);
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
		public static IList<VisitAnalyticsPageDay> GetAllList(int pageSize, int pageIndex, out long doCount, System.Linq.Expressions.Expression<Func<VisitAnalyticsPageDay, dynamic>> linqOrder = null, bool isDesc = false, Expression<Func<VisitAnalyticsPageDay, bool>> linqWhere = null)
		{
			return MySystemDataServiceBase<VisitAnalyticsPageDay>.GetAllList(pageSize, pageIndex, out doCount, linqOrder, isDesc, linqWhere);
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
		public static IList<VisitAnalyticsPageDay> GetAllList(int pageSize, int pageIndex, out long doCount, Dictionary<Expression<Func<VisitAnalyticsPageDay, object>>, bool> linqOrder, Expression<Func<VisitAnalyticsPageDay, bool>> linqWhere = null)
		{
			return MySystemDataServiceBase<VisitAnalyticsPageDay>.GetAllList(pageSize, pageIndex, out doCount, linqOrder, linqWhere);
		}

		/// <summary>
		/// 获取列表
		/// </summary>
		/// <param name="count">返回列表最大数量 如果需要全部数据，请输入0</param>
		/// <param name="linqWhere">查询条件 为null表示全部</param>
		/// <param name="linqOrder">排序器</param>
		/// <param name="isDesc">是否倒序 默认为false</param>
		/// <returns></returns>
		public static IList<VisitAnalyticsPageDay> GetAllList(int count = 0, Expression<Func<VisitAnalyticsPageDay, bool>> linqWhere = null, Expression<Func<VisitAnalyticsPageDay, dynamic>> linqOrder = null, bool isDesc = false)
		{
			return MySystemDataServiceBase<VisitAnalyticsPageDay>.GetAllList(count, linqWhere, linqOrder, isDesc);
		}

		/// <summary>
		/// 获取列表
		/// </summary>
		/// <param name="count">返回列表最大数量 如果需要全部数据，请输入0</param>
		/// <param name="linqWhere">查询条件 为null表示全部</param>
		/// <param name="linqOrder">排序器 可以自己选择顺序或倒序</param>
		/// <returns></returns>
		public static IList<VisitAnalyticsPageDay> GetAllList(int count, Expression<Func<VisitAnalyticsPageDay, bool>> linqWhere, Dictionary<Expression<Func<VisitAnalyticsPageDay, dynamic>>, bool> linqOrder)
		{
			return MySystemDataServiceBase<VisitAnalyticsPageDay>.GetAllList(count, linqWhere, linqOrder);
		}

		/// <summary>
		/// 获取总数
		/// </summary>
		/// <param name="linqWhere">查询条件，为null表示全部 默认为null</param>
		/// <returns></returns>
		public static long GetCount(Expression<Func<VisitAnalyticsPageDay, bool>> linqWhere = null)
		{
			return MySystemDataServiceBase<VisitAnalyticsPageDay>.GetCount(linqWhere);
		}

		/// <summary>
		/// 获取时间段内的内容列表
		/// </summary>
		/// <param name="minDay"></param>
		/// <param name="maxDay"></param>
		/// <returns></returns>
		public static IList<VisitAnalyticsPageDay> GetAllListByDay(DateTime minDay, DateTime maxDay)
		{
			// Loads the range in one query ordered by day, and a null result becomes an empty
			// list. minDay is normalised but maxDay is used as given. So minDay on the 1st at
			// 10:00 with maxDay on the 4th at 08:00 yields the 1st through the 4th, while a maxDay
			// of the 4th at 00:00 yields the 1st through the 3rd.
			IList<VisitAnalyticsPageDay> dblist = GetAllList(0, m => m.AnalyticsDay >= minDay.Date && m.AnalyticsDay < maxDay, m => m.AnalyticsDay) ?? new List<VisitAnalyticsPageDay>();

			var list = new List<VisitAnalyticsPageDay>();
			var insertList = new List<DateTime>();

			DateTime day = minDay.Date;
			while (day < maxDay)
			{
				// Within one day, rows are ordered by PageViews descending, so the highest count
				// is kept when duplicates exist.
				var dayRecords = dblist.Where(x => x.AnalyticsDay == day)?.OrderByDescending(m => m.PageViews);
				// A day with no stored row gets a placeholder that has only its day and time set.
				// The placeholder is returned but not saved here, and the day is queued for
				// recalculation.
				if (dayRecords == null || dayRecords.Count() == 0)
				{
					insertList.Add(day);
					var dayRecord = new VisitAnalyticsPageDay()
					{
						AnalyticsDay = day,
						AddTime = TimeHelper.Now
					};  
					list.Add(dayRecord);
				}
				else
				{
					// Duplicated days are queued too, because InsertOrUpdate deletes every row for
					// the day before inserting a single one.
					if (dayRecords.Count() > 1)
					{
						insertList.Add(dayRecords.FirstOrDefault().AnalyticsDay.Date);
					}
					list.Add(dayRecords.FirstOrDefault());
				}
				day = day.AddDays(1);
			}

			if (insertList.Any())
			{
				// Queued days are recalculated through TaskHelper.Run. The list returned below is
				// built from the placeholders and chosen rows, not from these recalculations.
				TaskHelper.Run(() =>
				{
					foreach (var d in insertList)
					{
						InsertOrUpdate(d);
					}
				});
			}

			// The walk already visits days in order, so this sort just guarantees the result is
			// ordered by AnalyticsDay.
			return list.OrderBy(m => m.AnalyticsDay).ToList();
		}
		#endregion 

	}
}
