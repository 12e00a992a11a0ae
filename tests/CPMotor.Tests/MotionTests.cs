/*
 * Checks single-node motion in each mode on the Bench nodes, reading back position, velocity,
 * torque and mode after each move. It also checks that an alarm blocks the servo until it is
 * reset, and that servo-off blocks motion.
 */
using System;
using Xunit;
using static CPMotor_DotNET.CPMotor;

namespace CPMotor_DotNET.Tests
{
    public class MotionTests : Bench
    {
        [Fact]
        public void AlarmTripsAndResets()
        {
            byte mode = 0, ready = 0, fault = 0, warning = 0, done = 0, on = 1;
            UInt16 statusWord = 0, alarm = 0;
            Int32 torque = 9;
            Ok(CPMotor_TorqueLimit(M, 1, 100));
            // With the limit at 100, a torque of -101 is refused. It also trips alarm 0x8311,
            // drops the servo and sets the fault flag. Servo-on stays refused until ResetAlarm
            // clears the alarm to 0.
            Assert.Equal(CPM_MT_SetTorqueErr, CPMotor_PT_MotionMove(M, 1, 10, -101));
            Ok(CPMotor_ServoAlarm(M, 1, ref alarm));
            Assert.Equal(0x8311, alarm);
            Ok(CPMotor_PT_CurrentTorque(M, 1, ref torque));
            Assert.Equal(0, torque);
            Ok(CPMotor_IsServoON(M, 1, ref on));
            Assert.Equal(0, on);
            Ok(CPMotor_MotorStatus(M, 1, ref mode, ref ready, ref fault, ref warning, ref done, ref statusWord));
            Assert.Equal(1, fault);
            Assert.Equal(CPM_StatusErr, CPMotor_Servo_ON_OFF(M, 1, 1));
            Ok(CPMotor_ResetAlarm(M, 1));
            Ok(CPMotor_ServoAlarm(M, 1, ref alarm));
            Assert.Equal(0, alarm);
            Ok(CPMotor_Servo_ON_OFF(M, 1, 1));
        }

        [Fact]
        public void Homing()
        {
            Ok(CPMotor_PP_MotionMove(M, 1, 0, 1, 500, 100, 1000, 100));
            // Homing after the move to 500 leaves the position at 0 and the mode at 6.
            Ok(CPMotor_HM_HomeMove(M, 1, 35, 1000, 100, 100));
            Assert.Equal(0, Position(1));
            Assert.Equal(6, Mode(1));
        }

        [Fact]
        public void ProfilePosition()
        {
            Ok(CPMotor_PP_MotionMove(M, 1, 0, 1, 20000, 100, 1000, 100));
            Assert.Equal(20000, Position(1));
            Assert.Equal(1, Mode(1));
            // With the flags swapped, the target is added to the current position: 20000 - 5000 =
            // 15000. The jog then gives 15000 - 700 = 14300.
            Ok(CPMotor_PP_MotionMove(M, 1, 1, 0, -5000, 100, 1000, 100));
            Assert.Equal(15000, Position(1));
            Ok(CPMotor_PP_JOGMove(M, 1, -700, 100, 300, 100));
            Assert.Equal(14300, Position(1));
            // ClearPulse sets the position counter to the given value, not to zero.
            Ok(CPMotor_ClearPulse(M, 1, 77));
            Assert.Equal(77, Position(1));
        }

        [Fact]
        public void ProfileVelocity()
        {
            Ok(CPMotor_PV_MotionMove(M, 2, 100, -1500, 100));
            Assert.Equal(-1500, Velocity(2));
            Assert.Equal(3, Mode(2));
            // MotionStop brings the velocity to 0, and PV_JOGMove then sets a new velocity of 250.
            Ok(CPMotor_MotionStop(M, 2, 100));
            Assert.Equal(0, Velocity(2));
            Ok(CPMotor_PV_JOGMove(M, 2, 100, 250, 100));
            Assert.Equal(250, Velocity(2));
        }

        [Fact]
        public void ProfileTorque()
        {
            Int32 torque = 0;
            Ok(CPMotor_TorqueLimit(M, 2, 100));
            // A torque of -100, equal to the negated limit, is accepted, whereas -101 trips an
            // alarm in AlarmTripsAndResets.
            Ok(CPMotor_PT_MotionMove(M, 2, 10, -100));
            Ok(CPMotor_PT_CurrentTorque(M, 2, ref torque));
            Assert.Equal(-100, torque);
            Assert.Equal(4, Mode(2));
        }

        [Fact]
        public void ServoOffMovesNothing()
        {
            Ok(CPMotor_Servo_ON_OFF(M, 1, 0));
            Assert.Equal(CPM_StatusErr, CPMotor_PP_MotionMove(M, 1, 0, 1, 500, 100, 1000, 100));
            Assert.Equal(CPM_StatusErr, CPMotor_PV_JOGMove(M, 1, 100, 250, 100));
            Assert.Equal(0, Position(1));
            Assert.Equal(0, Velocity(1));
            // With the servo off, moves are refused and nothing moves, but ClearPulse still sets
            // the position.
            Ok(CPMotor_ClearPulse(M, 1, -3));
            Assert.Equal(-3, Position(1));
        }

        [Fact]
        public void StatusWhileMoving()
        {
            // done starts at 1, so reading 0 proves the driver wrote it; a running velocity move
            // reports not done.
            byte mode = 0, ready = 0, fault = 0, warning = 0, done = 1;
            UInt16 statusWord = 0;
            UInt32 doStatus = 0;
            Ok(CPMotor_PV_MotionMove(M, 1, 100, 1000, 100));
            Ok(CPMotor_MotorStatus(M, 1, ref mode, ref ready, ref fault, ref warning, ref done, ref statusWord));
            Assert.Equal(0, done);
            Assert.Equal(0x0007, statusWord);
            Ok(CPMotor_ServoDOStatus(M, 1, ref doStatus));
            Assert.Equal(0x3u, doStatus);
        }
    }
}
