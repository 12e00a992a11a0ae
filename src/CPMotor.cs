/*
 * Declares the managed binding to the native CPMotor.DLL, which drives CAN master modules and the
 * motor nodes attached to them. It also declares enums for baud rate, master module type and motor
 * manufacturer, and a block of UInt16 status values. All members are static and no managed state
 * is kept, so all motor state lives on the native side. Every call except the version query takes
 * a ModuleID byte. Single-axis calls add a Node byte, and multi-axis calls take a node count plus
 * caller-allocated arrays. Results come back as the UInt16 return value, through ref parameters,
 * or written into the caller's arrays.
 */
using System;
using System.Runtime.InteropServices;

namespace CPMotor_DotNET
{
   /// <summary>
   /// Has no instance fields or constructors of its own, so an instance adds nothing over calling
   /// the static members directly.
   /// </summary>
   public class CPMotor
   {
       /// <summary>
       /// Members take values from 0 in declaration order: CANBaud_10K=0, CANBaud_125K=3,
       /// CANBaud_1M=7. InitMaster receives that integer, so reordering or inserting a member
       /// changes the rate sent.
       /// </summary>
       public enum BAUDRATE
       {
            CANBaud_10K,
            CANBaud_20K,
            CANBaud_50K,
            CANBaud_125K,
            CANBaud_250K,
            CANBaud_500K,
            CANBaud_800K,
            CANBaud_1M
        }

       /// <summary>
       /// Numbering starts at 1, giving I7565CPM=1, PISOCPM100U=2 and I8123W=3. A
       /// default(MASTERMODULE) is therefore 0, which matches no member.
       /// </summary>
       public enum MASTERMODULE
       {
            MASTER_MODULE_I7565CPM = 1,
            MASTER_MODULE_PISOCPM100U,
            MASTER_MODULE_I8123W
        }

        /// <summary>
        /// Numbered from 0, from GeneralMotor=0 through Festo_Motor=4, and passed to AddMotor as
        /// that int.
        /// </summary>
        public enum MOTOR_MANUFACTURER
        {
            Manufact_GeneralMotor,
            Manufact_Delta_A2_Motor,
            Manufact_SANYO_R2_Motor,
            Manufact_Schneider_LXM23A_Motor,
            Manufact_Festo_Motor
        }
        /// <summary>
        /// These are static fields rather than const, so they cannot be used as switch case labels
        /// and are compared with == instead. Codes 11, 19 and 37 have no name in this block.
        /// </summary>
        public static UInt16 CPM_NoError                          = 0;
        public static UInt16 CPM_DriverErr                        = 1;
        /// <summary>
        /// ActiveError and OpenComErr share the value 2, so a returned 2 matches both names and the
        /// two cannot be told apart.
        /// </summary>
        public static UInt16 CPM_ActiveError                      = 2;
        public static UInt16 CPM_OpenComErr                       = 2;
        public static UInt16 CPM_MasterIDErr                      = 3;
        public static UInt16 CPM_MasterFull                       = 4;
        public static UInt16 CPM_ConfigErr                        = 5;
        public static UInt16 CPM_MasterInitErr                    = 6;
        public static UInt16 CPM_MasterNotInit                    = 7;
        public static UInt16 CPM_ListenMode                       = 8;
        public static UInt16 CPM_NodeErr                          = 9;
        public static UInt16 CPM_NodeExist                        = 10;
        public static UInt16 CPM_TxBusy                           = 12;
        public static UInt16 CPM_UnknowCmd                        = 13;
        public static UInt16 CPM_CmdReceErr                       = 14;
        public static UInt16 CPM_DataEmpty                        = 15;
        public static UInt16 CPM_MemAllocErr                      = 16;
        public static UInt16 CPM_SendCycMsgErr                    = 17;    
        public static UInt16 CPM_StatusErr                        = 18; 
        public static UInt16 CPM_SetGuardErr                      = 20;    
        public static UInt16 CPM_SetHbeatErr                      = 21;
        public static UInt16 CPM_SegLenErr                        = 22; 
        public static UInt16 CPM_SegToggleErr                     = 23;    
        public static UInt16 CPM_SegWriteErr                      = 24;
        public static UInt16 CPM_Abort                            = 25; 
        public static UInt16 CPM_PDOLenErr                        = 26; 
        public static UInt16 CPM_COBIDErr                         = 27;    
        public static UInt16 CPM_PDOInstErr                       = 28;    
        public static UInt16 CPM_PDODynaErr                       = 29;    
        public static UInt16 CPM_PDONumErr                        = 30;    
        public static UInt16 CPM_PDOSetErr                        = 31;    
        public static UInt16 CPM_PDOEntryErr                      = 32;   
        public static UInt16 CPM_SetCobIdErr                      = 33;     
        public static UInt16 CPM_CycFullErr                       = 34;
        public static UInt16 CPM_Timeout                          = 35;
        public static UInt16 CPM_DataLenErr                       = 36;     
        public static UInt16 CPM_SendLose                         = 38; 
        public static UInt16 CPM_SendCmdErr                       = 39; 
        public static UInt16 CPM_Wait                             = 40;
        public static UInt16 CPM_Processing                       = 41; 
        public static UInt16 CPM_LoadEDSErr                       = 50;
        public static UInt16 CPM_EDSFormatErr                     = 51;
        /// <summary>
        /// MT_NoError and MT_Timeout repeat the values 0 and 35 used by NoError and Timeout above,
        /// so either pair of names matches the same return. The MT-specific codes run from 101 to
        /// 125.
        /// </summary>
        public static UInt16 CPM_MT_NoError                       = 0;
        public static UInt16 CPM_MT_Timeout                       = 35;
        public static UInt16 CPM_MT_CtrlNotSupport                = 101;
        public static UInt16 CPM_MT_GetOperateModeErr             = 102;
        public static UInt16 CPM_MT_SetOperateModeErr             = 103;
        public static UInt16 CPM_MT_OperateModeChkErr             = 104;
        public static UInt16 CPM_MT_GetPositionErr                = 105;
        public static UInt16 CPM_MT_SetPositionErr                = 106;
        public static UInt16 CPM_MT_GetVelocityErr                = 107;
        public static UInt16 CPM_MT_SetVelocityErr                = 108;
        public static UInt16 CPM_MT_GetTorqueErr                  = 109;
        public static UInt16 CPM_MT_SetTorqueErr                  = 110;
        public static UInt16 CPM_MT_GetAccelerationErr            = 111;
        public static UInt16 CPM_MT_SetAccelerationErr            = 112;
        public static UInt16 CPM_MT_GetDecelerationErr            = 113;
        public static UInt16 CPM_MT_SetDecelerationErr            = 114;
        public static UInt16 CPM_MT_SetTorqueSlope                = 115;
        public static UInt16 CPM_MT_MethodSelectErr               = 116;
        public static UInt16 CPM_MT_GetStatusErr                  = 117;
        public static UInt16 CPM_MT_SetStatusErr                  = 118;
        public static UInt16 CPM_MT_GetParameterErr               = 119;
        public static UInt16 CPM_MT_SetParameterErr               = 120;
        public static UInt16 CPM_MT_KeypadIndexErr                = 121;
        public static UInt16 CPM_MT_KeypadSubIndexErr             = 122;
        public static UInt16 CPM_MT_KeypadDataLenErr              = 123;
        public static UInt16 CPM_MT_HeartbeatTimeout              = 124;
        public static UInt16 CPM_MT_MotorNodeError                = 125;

        /// <summary>
        /// These three values sit far above the other codes and still fit in UInt16, whose maximum
        /// is 65535.
        /// </summary>
        public static UInt16 CPMotor_MasterModuleError            = 10000;

        public static UInt16 CPMotor_LoadMasterDLLError           = 20000;
        public static UInt16 CPMotor_ManufacturerNotSupport       = 30000;
      //-------------------------------------------------------------------
      // Support Function of CAN Manter Module

      [DllImport("CPMotor.DLL")]
      public static extern UInt16 CPMotor_DLLVersion(
      [In, Out]ref UInt16 Ver
      );

      /// <summary>
      /// The runtime resolves CPMotor.DLL on the first call to any import, not when the class
      /// loads. A missing library therefore throws DllNotFoundException at that first call. Enum
      /// arguments cross the boundary as their int values, so InitMaster(MASTER_MODULE_I8123W, 0,
      /// CANBaud_500K) sends 3, 0 and 5.
      /// </summary>
      [DllImport("CPMotor.DLL")]
      public static extern UInt16 CPMotor_InitMaster(
      CPMotor.MASTERMODULE MasterModule, 
      byte   ModuleID,
      CPMotor.BAUDRATE BaudRate
      );

      /// <summary>
      /// Takes only the ModuleID, the same byte that identified the module in InitMaster.
      /// </summary>
      [DllImport("CPMotor.DLL")]
      public static extern UInt16 CPMotor_ShutdownMaster(
      byte   ModuleID 
      );

      //-------------------------------------------------------------------
      // Support Function of Node MAnagement module

      [DllImport("CPMotor.DLL")]
      public static extern UInt16 CPMotor_AddMotor(
      byte   ModuleID,
      byte   Node,
      UInt16 DelayTime,
      UInt16 ResTimeout,
      CPMotor.MOTOR_MANUFACTURER Motor_Manufacturer
      );

      /// <summary>
      /// Identifies the motor by the same ModuleID and Node pair that AddMotor received.
      /// </summary>
      [DllImport("CPMotor.DLL")]
      public static extern UInt16 CPMotor_CloseMotor(
      byte   ModuleID,
      byte   Node
      );

      [DllImport("CPMotor.DLL")]
      public static extern UInt16 CPMotor_InitMotor(
      byte   ModuleID,
      byte   Node,
      UInt16 PDOTimer
      );

      //-------------------------------------------------------------------
      // Support Function of Motion Movement Control
      
      [DllImport("CPMotor.DLL")]
      public static extern UInt16 CPMotor_Servo_ON_OFF(
      byte   ModuleID,
      byte   Node,
      byte   ServoFlag
      );

      /// <summary>
      /// The status byte is written through the reference into the caller's variable. C# requires
      /// that variable to be definitely assigned before the call.
      /// </summary>
      [DllImport("CPMotor.DLL")]
      public static extern UInt16 CPMotor_IsServoON(
      byte   ModuleID,
      byte   Node,
      [In, Out]ref byte   IsServoON
      );

      [DllImport("CPMotor.DLL")]
      public static extern UInt16 CPMotor_Servo_Reset(
      byte   ModuleID,
      byte   Node,
      byte   ResetType
      );

      /// <summary>
      /// One call fills six caller variables through references: five byte flags plus the UInt16
      /// StatusWord. Each must be assigned before the call, as ref requires.
      /// </summary>
      [DllImport("CPMotor.DLL")]
      public static extern UInt16 CPMotor_MotorStatus(
      byte   ModuleID,
      byte   Node,
      [In, Out]ref byte   CurrMode,
      [In, Out]ref byte   IsServoReady,
      [In, Out]ref byte   IsFault,
      [In, Out]ref byte   IsWarning,
      [In, Out]ref byte   IsDone,
      [In, Out]ref UInt16 StatusWord
      );

      /// <summary>
      /// The output status is a full UInt32 written into the caller's variable.
      /// </summary>
      [DllImport("CPMotor.DLL")]
      public static extern UInt16 CPMotor_ServoDOStatus(
      byte   ModuleID,
      byte   Node,
      [In, Out]ref UInt32 DO_Status
      );

      [DllImport("CPMotor.DLL")]
      public static extern UInt16 CPMotor_MotionStop(
      byte   ModuleID,
      byte   Node,
      UInt32 DecVal
      );

      /// <summary>
      /// HomeMethod is a byte, limiting it to 0–255, while both speeds and the acceleration are
      /// unsigned 32-bit values.
      /// </summary>
      [DllImport("CPMotor.DLL")]
      public static extern UInt16 CPMotor_HM_HomeMove(
      byte   ModuleID,
      byte   Node,
      byte   HomeMethod,
      UInt32 MaxV,
      UInt32 FinalV,
      UInt32 Acceleration
      );

      /// <summary>
      /// The position comes back signed, so negative positions are representable.
      /// </summary>
      [DllImport("CPMotor.DLL")]
      public static extern UInt16 CPMotor_PP_CurrentPosition(
      byte   ModuleID,
      byte   Node,
      [In, Out]ref Int32  PositionVal
      );

      /// <summary>
      /// The two flags are bytes rather than bool, so no bool marshaling conversion happens and the
      /// caller passes numbers directly. TargetPosition is signed, while the acceleration, velocity
      /// and deceleration are unsigned.
      /// </summary>
      [DllImport("CPMotor.DLL")]
      public static extern UInt16 CPMotor_PP_MotionMove(
      byte   ModuleID,
      byte   Node,
      byte   IsChangeImmediately,
      byte   IsAbsolute,
      Int32  TargetPosition,
      UInt32 AccVal,
      UInt32 Velocity,
      UInt32 DecVal
      );

      [DllImport("CPMotor.DLL")]
      public static extern UInt16 CPMotor_PP_SetVelocity(
      byte   ModuleID,
      byte   Node,
      UInt32 AccVal,
      UInt32 Velocity,
      UInt32 DecVal
      );

      /// <summary>
      /// JogPulse is signed, unlike the unsigned rate values that follow it.
      /// </summary>
      [DllImport("CPMotor.DLL")]
      public static extern UInt16 CPMotor_PP_JOGMove(
      byte   ModuleID,
      byte   Node,
      Int32  JogPulse,
      UInt32 ACCVal,          
      UInt32 JogVelocity,     
      UInt32 DECVal            
      );

      /// <summary>
      /// JogVelocity is Int32 here, unlike the UInt32 velocities of the PP calls, so negative
      /// values can be passed.
      /// </summary>
      [DllImport("CPMotor.DLL")]
      public static extern UInt16 CPMotor_PV_JOGMove(
      byte   ModuleID,
      byte   Node,             
      UInt32 ACCVal,
      Int32  JogVelocity,
      UInt32 DECVal            
      );

	  /// <summary>
	  /// The velocity readback is signed, matching the signed velocity arguments of the PV calls.
	  /// </summary>
	  [DllImport("CPMotor.DLL")]
      public static extern UInt16 CPMotor_PV_CurrentVelocity(
      byte   ModuleID,
      byte   Node,
      [In, Out]ref Int32 VelocityVal
      );

      /// <summary>
      /// TargetVelocity is signed; the acceleration and deceleration values stay unsigned.
      /// </summary>
      [DllImport("CPMotor.DLL")]
      public static extern UInt16 CPMotor_PV_MotionMove(
      byte   ModuleID,
      byte   Node,          
      UInt32 AccVal,
      Int32  TargetVelocity,
      UInt32 DecVal         
      );

      /// <summary>
      /// The torque readback is written into the caller's Int32 and is signed.
      /// </summary>
      [DllImport("CPMotor.DLL")]
      public static extern UInt16 CPMotor_PT_CurrentTorque(
      byte   ModuleID,
      byte   Node,
      [In, Out]ref Int32  TorqueVal
      );

      /// <summary>
      /// Takes no acceleration values, only an unsigned slope and a signed target torque.
      /// </summary>
      [DllImport("CPMotor.DLL")]
      public static extern UInt16 CPMotor_PT_MotionMove(
      byte   ModuleID,
      byte   Node,           
      UInt32 TorqueSlope,
      Int32  TargetTorque
      );

      /// <summary>
      /// The new zero reference is passed as a signed Int32.
      /// </summary>
      [DllImport("CPMotor.DLL")]
      public static extern UInt16 CPMotor_ClearPulse(
      byte   ModuleID,
      byte   Node,
      Int32  ZeroPosition
      );

      /// <summary>
      /// The alarm value is written into the caller's UInt16. ResetAlarm below takes no value, only
      /// the ModuleID and Node pair.
      /// </summary>
      [DllImport("CPMotor.DLL")]
      public static extern UInt16 CPMotor_ServoAlarm(
      byte   ModuleID,
      byte   Node,
      [In, Out]ref UInt16 Alarm
      );

      [DllImport("CPMotor.DLL")]
      public static extern UInt16 CPMotor_ResetAlarm(
      byte   ModuleID,
      byte   Node
      );


      /// <summary>
      /// Works per node, whereas the SYNC move and stop calls take a whole node list.
      /// </summary>
      [DllImport("CPMotor.DLL")]
      public static extern UInt16 CPMotor_SYNCInitial(
      byte   ModuleID,
      byte   Node
      );

      /// <summary>
      /// The arrays are pinned and only the address of their first element is passed. Array lengths
      /// are not sent, and NodeNum is the only count the native side receives. A single MaxVelocity
      /// and IsAbsolute apply to the whole call. For example, NodeNum=2 with Node_IDs {1,2} and
      /// TargetPositions {1000,-500}.
      /// </summary>
      [DllImport("CPMotor.DLL")]
      public static extern UInt16 CPMotor_SYNCMove_Ex(
      byte   ModuleID,
      byte   NodeNum,
      [In, Out]byte[]  Node_IDs,
      [In, Out]Int32[] TargetPositions,
      UInt32 MaxVelocity,
      byte IsAbsolute
      );

      /// <summary>
      /// Unlike the _Ex form, each node gets its own acceleration, velocity and deceleration entry.
      /// All five arrays rely on NodeNum as their only count.
      /// </summary>
      [DllImport("CPMotor.DLL")]
      public static extern UInt16 CPMotor_SYNCMove(
      byte   ModuleID,
      byte   NodeNum,
      [In, Out]byte[]  Node_IDs,
      [In, Out]Int32[] TargetPositions,
      [In, Out]UInt32[] AccVals,
      [In, Out]UInt32[] Velocities,
      [In, Out]UInt32[] DecVals,
      byte IsAbsolute
      );

      /// <summary>
      /// Takes the same node count and ID array as the SYNC moves, but no deceleration value.
      /// </summary>
      [DllImport("CPMotor.DLL")]
      public static extern UInt16 CPMotor_SYNCStop(
      byte   ModuleID,
      byte   NodeNum,
      [In, Out]byte[]  Node_IDs
      );


      /// <summary>
      /// Works per node, whereas the interpolation moves below take a node list.
      /// </summary>
      [DllImport("CPMotor.DLL")]
      public static extern UInt16 CPMotor_IPInitial(
      byte   ModuleID,
      byte   Node
      );

      /// <summary>
      /// Forwards its arguments unchanged to SetUserObject_1 and returns that import's code. The
      /// [In, Out] attributes here have no marshaling effect because this is an ordinary managed
      /// method; the import's own declaration governs the transfer.
      /// </summary>
      public static UInt16 CPMotor_IP_SetUserObject_1(
      byte   ModuleID,
      byte   Node,
      byte   Obj_Num,
      [In, Out]byte[]  Obj_Len,
      [In, Out]UInt16[]  Obj_Idx,
      [In, Out]byte[]  Obj_Subidx
      )
      {
          return CPMotor_SetUserObject_1(ModuleID, Node, Obj_Num, Obj_Len, Obj_Idx, Obj_Subidx);
      }

      /// <summary>
      /// Same pass-through as above, forwarding to the _2 import.
      /// </summary>
      public static UInt16 CPMotor_IP_SetUserObject_2(
      byte   ModuleID,
      byte   Node,
      byte   Obj_Num,
      [In, Out]byte[]  Obj_Len,
      [In, Out]UInt16[]  Obj_Idx,
      [In, Out]byte[]  Obj_Subidx
      )
      {
          return CPMotor_SetUserObject_2(ModuleID, Node, Obj_Num, Obj_Len, Obj_Idx, Obj_Subidx);
      }
      /// <summary>
      /// DLen goes to the import by reference, so a length the native side writes lands in the
      /// caller's variable. RData is the caller's buffer, and only its address is passed.
      /// </summary>
      public static UInt16 CPMotor_IP_GetUserData_1(
      byte   ModuleID,
      byte   Node,
      ref byte   DLen,
      [In, Out]byte[]  RData
      )
      {
          return CPMotor_GetUserData_1(ModuleID, Node, ref DLen, RData);
      }
      public static UInt16 CPMotor_IP_GetUserData_2(
      byte   ModuleID,
      byte   Node,
      ref byte   DLen,
      [In, Out]byte[]  RData
      )
      {
          return CPMotor_GetUserData_2(ModuleID, Node, ref DLen, RData);
      }


      //-------------------------------------------------------------------
      // Support Function of Interpolation Mode

      [DllImport("CPMotor.DLL")]
      public static extern UInt16 CPMotor_IP_LineMove(
      byte   ModuleID,
      byte   NodeNum,
      [In, Out]byte[]  Node_IDs,
      [In, Out]Int32[]  Node_TargetPos,
      [In, Out]byte[]  Rel_Abs,
      UInt32 Velocity,
      UInt32 AccTime,
      UInt32 DecTime,
      byte   IsWaitForPreviousMoving
      );

      /// <summary>
      /// Node_PathSteps is one flat Int32 array. StepNum and NodeNum are the only sizes passed, and
      /// Rel_Abs holds one byte per listed node.
      /// </summary>
      [DllImport("CPMotor.DLL")]
      public static extern UInt16 CPMotor_IP_PathMove(
      byte   ModuleID,
      byte   NodeNum,
      [In, Out]byte[]  Node_IDs,
      [In, Out]byte[]  Rel_Abs,
      Int32  StepNum,
      [In, Out]Int32[]  Node_PathSteps,
      byte   IsWaitForPreviousMoving
      );

      /// <summary>
      /// Takes only the ModuleID and a DecTime, with no node list, unlike HSIP_Stop and SYNCStop.
      /// </summary>
      [DllImport("CPMotor.DLL")]
      public static extern UInt16 CPMotor_IP_Stop(
      byte   ModuleID,
      UInt32 DecTime
      );

      /// <summary>
      /// Takes the node count and ID array up front, which the HSIP move and stop calls then
      /// repeat.
      /// </summary>
      [DllImport("CPMotor.DLL")]
      public static extern UInt16 CPMotor_HSIP_Initial(
      byte   ModuleID,
      byte   NodeNum,
      [In, Out]byte[]  Node_IDs
      );
      
      /// <summary>
      /// Unlike IP_PathMove, takes no Rel_Abs array and no IsWaitForPreviousMoving flag.
      /// </summary>
      [DllImport("CPMotor.DLL")]
      public static extern UInt16 CPMotor_HSIP_PathMove(
      byte   ModuleID,
      byte   NodeNum,
      [In, Out]byte[]  Node_IDs,
      Int32  StepNum,
      [In, Out]Int32[]  Node_PathSteps
      );

      [DllImport("CPMotor.DLL")]
      public static extern UInt16 CPMotor_HSIP_Stop(
      byte   ModuleID,
      byte   NodeNum,
      [In, Out]byte[]  Node_IDs
      );

      //-------------------------------------------------------------------
      // Support Function of Motion Parameter Setting

      [DllImport("CPMotor.DLL")]
      public static extern UInt16 CPMotor_TorqueLimit(
      byte   ModuleID,
      byte   Node,
      UInt16 TorqueLimit
      );

      /// <summary>
      /// The value travels in a UInt32, so at most four bytes of data are carried. DataLen is
      /// passed separately from it, and the index and subindex are single bytes.
      /// </summary>
      [DllImport("CPMotor.DLL")]
      public static extern UInt16 CPMotor_SetKeypad(
      byte   ModuleID,
      byte   Node,
      byte   ParamIndex,
      byte   ParamSubIndex,
      byte   DataLen,
      UInt32 SetParamData
      );

      /// <summary>
      /// Both the length and the value come back through references into the caller's variables.
      /// </summary>
      [DllImport("CPMotor.DLL")]
      public static extern UInt16 CPMotor_GetKeypad(
      byte   ModuleID,
      byte   Node,
      byte   ParamIndex,
      byte   ParamSubIndex,
      [In, Out]ref byte   DataLen,
      [In, Out]ref UInt32 SetParamData
      );

      /// <summary>
      /// Obj_Len, Obj_Idx and Obj_Subidx are three separate arrays. Obj_Num is the only count given
      /// for them.
      /// </summary>
      [DllImport("CPMotor.DLL")]
      public static extern UInt16 CPMotor_SetUserObject_1(
      byte   ModuleID,
      byte   Node,
      byte   Obj_Num,
      [In, Out]byte[]  Obj_Len,
      [In, Out]UInt16[]  Obj_Idx,
      [In, Out]byte[]  Obj_Subidx
      );

      [DllImport("CPMotor.DLL")]
      public static extern UInt16 CPMotor_SetUserObject_2(
      byte   ModuleID,
      byte   Node,
      byte   Obj_Num,
      [In, Out]byte[]  Obj_Len,
      [In, Out]UInt16[]  Obj_Idx,
      [In, Out]byte[]  Obj_Subidx
      );

      /// <summary>
      /// DLen has no [In, Out] attribute, but a ref to a byte is passed as a pointer, so values
      /// move both ways.
      /// </summary>
      [DllImport("CPMotor.DLL")]
      public static extern UInt16 CPMotor_GetUserData_1(
      byte   ModuleID,
      byte   Node,
      ref byte   DLen,
      [In, Out]byte[]  RData
      );

      [DllImport("CPMotor.DLL")]
      public static extern UInt16 CPMotor_GetUserData_2(
      byte   ModuleID,
      byte   Node,
      ref byte   DLen,
      [In, Out]byte[]  RData
      );




   }
}
