using System.Reflection;
using UnityEngine;
using Xunit;

namespace Telrorex.Tests
{
	// Job 21: the room's grid rules (cell math, placement and overlap).
	public class RoomTests
	{
		// A 6x4 grid with 0.5 x 0.25 world cells from (-1, -0.5), as the room UI's two UIGrids lay it out.
		static RoomDef.Grid MakeGrid()
		{
			var param = new RoomDef.GridParam();
			foreach (var (field, step) in new[] { ("m_uiGridX", new Vector3(0.5f, 0, 0)), ("m_uiGridY", new Vector3(0, 0.25f, 0)) })
			{
				var grid = new GameObject(field).AddComponent<UIGrid>();
				for (int i = 0; i < 2; i++)
					new GameObject("cell" + i).transform.parent = grid.transform;
				grid.transform.GetChild(0).position = new Vector3(-1, -0.5f, 0);
				grid.transform.GetChild(1).position = new Vector3(-1, -0.5f, 0) + step;
				typeof(RoomDef.GridParam).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(param, grid);
			}
			return new RoomDef.Grid(new RoomDef.ServerGridParam(6, 4, 1), param);
		}

		[Theory]
		[InlineData(3, 2, 3, 2)]
		[InlineData(0, 0, 0, 0)]
		[InlineData(9, -3, 5, 0)]
		public void CellPositionAndIndexAgree(int x, int y, int ix, int iy)
		{
			var grid = MakeGrid();
			var p = grid.CalcPosition(x, y);
			Assert.Equal(new Vector2(-1 + 0.5f * ix, -0.5f + 0.25f * iy), p);
			var back = grid.CalcGridIndex(p + new Vector2(0.2f, 0.1f));
			Assert.Equal(ix, back.x);
			Assert.Equal(iy, back.y);
		}

		[Theory]
		[InlineData(2, 1, 1, 1, false)]
		[InlineData(0, 0, 2, 2, false)]
		[InlineData(3, 1, 2, 2, true)]
		[InlineData(1, 3, 2, 1, true)]
		public void ItemsDoNotOverlapOnTheGrid(int ox, int oy, int sx, int sy, bool free)
		{
			var grid = MakeGrid();
			grid.SetFill(1, 1, 2, 2, true);
			Assert.Equal(free, grid.IsDisposable(ox, oy, sx, sy));
			grid.SetFill(1, 1, 2, 2, false);
			Assert.True(grid.IsDisposable(ox, oy, sx, sy));
		}
	}
}
