/*
 * Checks commands that take a node count and a node list: synchronous, interpolated and high-speed
 * interpolated moves and their stops. It also checks that every listed node is validated before
 * any node moves. Nodes fixes the order, and Positions reads node 1 then node 2 in that same
 * order.
 */
using System;
using Xunit;
using static CPMotor_DotNET.CPMotor;

namespace CPMotor_DotNET.Tests
{
    public class MultiAxisTests : Bench
    {
        private static readonly byte[] Nodes = { 1, 2 };

        private static Int32[] Positions()
        {
            return new[] { Position(1), Position(2) };
        }

        [Fact]
        public void SynchronousMoves()
        {
            Ok(CPMotor_SYNCInitial(M, 1));
            Ok(CPMotor_SYNCInitial(M, 2));
            Ok(CPMotor_SYNCMove_Ex(M, 2, Nodes, new Int32[] { 1000, -2000 }, 500, 1));
            Assert.Equal(new[] { 1000, -2000 }, Positions());
            // Here the targets add to the current positions: 1000 + 100 = 1100 and -2000 + 200 =
            // -1800.
            Ok(CPMotor_SYNCMove(M, 2, Nodes, new Int32[] { 100, 200 }, new UInt32[] { 10, 10 }, new UInt32[] { 300, 400 }, new UInt32[] { 10, 10 }, 0));
            Assert.Equal(new[] { 1100, -1800 }, Positions());
            Ok(CPMotor_PV_MotionMove(M, 2, 100, 500, 100));
            Ok(CPMotor_SYNCStop(M, 1, new byte[] { 2 }));
            Assert.Equal(0, Velocity(2));
        }

        [Fact]
        public void Interpolation()
        {
            Ok(CPMotor_IPInitial(M, 1));
            Ok(CPMotor_IPInitial(M, 2));
            Assert.Equal(7, Mode(2));
            Ok(CPMotor_IP_LineMove(M, 2, Nodes, new Int32[] { 300, 40 }, new byte[] { 1, 0 }, 1000, 10, 10, 0));
            Assert.Equal(new[] { 300, 40 }, Positions());
            // The points are node pairs (10,1), (20,2), (30,3). Flag 1 makes node 1 end at its
            // last point, 30, while flag 0 adds up node 2's steps: 40 + 1 + 2 + 3 = 46.
            Ok(CPMotor_IP_PathMove(M, 2, Nodes, new byte[] { 1, 0 }, 3, new Int32[] { 10, 1, 20, 2, 30, 3 }, 1));
            Assert.Equal(new[] { 30, 46 }, Positions());
            Ok(CPMotor_PV_MotionMove(M, 1, 100, 500, 100));
            Ok(CPMotor_IP_Stop(M, 100));
            Assert.Equal(0, Velocity(1));
        }

        [Fact]
        public void HighSpeedInterpolation()
        {
            Ok(CPMotor_HSIP_Initial(M, 2, Nodes));
            Assert.Equal(7, Mode(1));
            // Two points interleaved by node; both nodes end at the last point, 7 and 8.
            Ok(CPMotor_HSIP_PathMove(M, 2, Nodes, 2, new Int32[] { 5, 6, 7, 8 }));
            Assert.Equal(new[] { 7, 8 }, Positions());
            Ok(CPMotor_PV_MotionMove(M, 1, 100, 500, 100));
            Ok(CPMotor_HSIP_Stop(M, 1, new byte[] { 1 }));
            Assert.Equal(0, Velocity(1));
        }

        [Fact]
        public void ListedNodesAreCheckedBeforeAnyMoves()
        {
            Ok(CPMotor_SYNCInitial(M, 1));
            // Only node 1 is in sync mode, so node 2 fails the mode check.
            Assert.Equal(CPM_MT_OperateModeChkErr, CPMotor_SYNCMove_Ex(M, 2, Nodes, new Int32[] { 10, 20 }, 500, 1));
            Ok(CPMotor_IPInitial(M, 1));
            Assert.Equal(CPM_MT_OperateModeChkErr, CPMotor_IP_LineMove(M, 2, Nodes, new Int32[] { 10, 20 }, new byte[] { 1, 1 }, 1000, 10, 10, 0));
            Ok(CPMotor_IPInitial(M, 2));
            Ok(CPMotor_Servo_ON_OFF(M, 2, 0));
            Assert.Equal(CPM_StatusErr, CPMotor_HSIP_PathMove(M, 2, Nodes, 1, new Int32[] { 10, 20 }));
            Assert.Equal(CPM_NodeErr, CPMotor_IP_PathMove(M, 2, new byte[] { 1, 3 }, new byte[] { 1, 1 }, 1, new Int32[] { 10, 20 }, 1));
            // None of the refused calls moved either node, not even nodes listed before the
            // failing one.
            Assert.Equal(new[] { 0, 0 }, Positions());
        }
    }
}
