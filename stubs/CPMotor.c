/*
 * Stand-in for the native motion driver CPMotor.DLL, for the CAN master module it drives and for
 * the CANopen servo drives behind it; none of them can be had on these machines. It keeps the
 * masters and drives in memory and finishes every move at once. stubs/CPMotor.targets builds it
 * into libCPMotor.DLL.so, the name that .NET on Linux finds for DllImport("CPMotor.DLL").
 * It exports the functions that src/CPMotor.cs imports; each returns one of that file's codes.
 */
#include <stdint.h>
#include <string.h>

enum
{
    CPM_NoError = 0, CPM_ActiveError = 2, CPM_MasterIDErr = 3, CPM_ConfigErr = 5,
    CPM_MasterNotInit = 7, CPM_NodeErr = 9, CPM_NodeExist = 10, CPM_DataEmpty = 15,
    CPM_StatusErr = 18, CPM_PDOLenErr = 26, CPM_PDOEntryErr = 32,
    CPM_MT_OperateModeChkErr = 104, CPM_MT_SetTorqueErr = 110, CPM_MT_GetParameterErr = 119,
    CPM_MT_SetParameterErr = 120, CPM_MT_KeypadDataLenErr = 123,
    CPMotor_MasterModuleError = 10000, CPMotor_ManufacturerNotSupport = 30000
};

#define KEYPAD_PARAMS 16

typedef struct
{
    uint8_t  index, subIndex, len;    /* len 0: a free entry */
    uint32_t value;
} Param;

typedef struct
{
    uint8_t  added, manufacturer, ready, servo, mode, sync;
    int32_t  position, velocity, torque;
    uint32_t profileVelocity;
    uint16_t torqueLimit, alarm;
    Param    params[KEYPAD_PARAMS];
    uint8_t  objNum[2], objs[2][8];    /* user object lists: rows of the object table below */
} Drive;

typedef struct
{
    uint8_t active;
    int32_t module, baud;
    Drive   drives[128];
} Master;

static Master masters[16];

/* The user objects a list may hold, with their lengths; Objects() gives their values in this order. */
static const uint16_t objectIndex[7] = { 0x603F, 0x6041, 0x6061, 0x6064, 0x606C, 0x6077, 0x6081 };
static const uint8_t  objectLen[7]   = { 2, 2, 1, 4, 4, 2, 4 };

static uint16_t StatusBits(const Drive *d)
{
    return (uint16_t)(d->ready | (d->servo ? 0x6 : 0) | (d->alarm ? 0x8 : 0) | (d->velocity == 0 ? 0x400 : 0));
}

static void Objects(const Drive *d, uint32_t *values)
{
    values[0] = d->alarm;
    values[1] = StatusBits(d);
    values[2] = d->mode;
    values[3] = (uint32_t)d->position;
    values[4] = (uint32_t)d->velocity;
    values[5] = (uint32_t)d->torque;
    values[6] = d->profileVelocity;
}

static uint16_t FindMaster(uint8_t ModuleID)
{
    if (ModuleID > 15)
    {
        return CPM_MasterIDErr;
    }
    return masters[ModuleID].active ? CPM_NoError : CPM_MasterNotInit;
}

/* The checks of every call that names a master and a node. *d is set whenever the node is in range. */
static uint16_t FindDrive(uint8_t ModuleID, uint8_t Node, Drive **d)
{
    uint16_t err = FindMaster(ModuleID);
    if (err != CPM_NoError)
    {
        return err;
    }
    if (Node == 0 || Node > 127)
    {
        return CPM_NodeErr;
    }
    *d = &masters[ModuleID].drives[Node];
    return (*d)->added ? CPM_NoError : CPM_NodeErr;
}

/* A motion command also needs the servo on. */
static uint16_t FindMoving(uint8_t ModuleID, uint8_t Node, Drive **d)
{
    uint16_t err = FindDrive(ModuleID, Node, d);
    if (err != CPM_NoError)
    {
        return err;
    }
    return (*d)->servo ? CPM_NoError : CPM_StatusErr;
}

/* Checks every listed node before anything changes. mode: 0 any, 1 in the synchronous group,
   7 in interpolated position mode; moving: a motion command, so the servo must be on. */
static uint16_t FindList(uint8_t ModuleID, uint8_t NodeNum, const uint8_t *Node_IDs, uint8_t mode, uint8_t moving)
{
    for (int i = 0; i < NodeNum; i++)
    {
        Drive *d;
        uint16_t err = FindDrive(ModuleID, Node_IDs[i], &d);
        if (err != CPM_NoError)
        {
            return err;
        }
        if ((mode == 1 && !d->sync) || (mode == 7 && d->mode != 7))
        {
            return CPM_MT_OperateModeChkErr;
        }
        if (moving && !d->servo)
        {
            return CPM_StatusErr;
        }
    }
    return CPM_NoError;
}

/* Finds the drive with find() and runs the statements on it, d, when the checks pass; returns their status. */
#define ON_DRIVE(find, ...)                         \
    Drive *d;                                       \
    uint16_t err = find(ModuleID, Node, &d);        \
    if (err == CPM_NoError)                         \
    {                                               \
        __VA_ARGS__                                 \
    }                                               \
    return err

static Drive *ListedDrive(uint8_t ModuleID, const uint8_t *Node_IDs, int i)
{
    return &masters[ModuleID].drives[Node_IDs[i]];
}

static void Place(Drive *d, uint8_t IsAbsolute, int32_t Target)
{
    d->position = IsAbsolute ? Target : (int32_t)((uint32_t)d->position + (uint32_t)Target);
}

//-------------------------------------------------------------------
// Master module and nodes

uint16_t CPMotor_DLLVersion(uint16_t *Ver)
{
    *Ver = 0x0100;
    return CPM_NoError;
}

uint16_t CPMotor_InitMaster(int32_t MasterModule, uint8_t ModuleID, int32_t BaudRate)
{
    if (MasterModule < 1 || MasterModule > 3)
    {
        return CPMotor_MasterModuleError;
    }
    if (BaudRate < 0 || BaudRate > 7)
    {
        return CPM_ConfigErr;
    }
    if (ModuleID > 15)
    {
        return CPM_MasterIDErr;
    }
    if (masters[ModuleID].active)
    {
        return CPM_ActiveError;
    }
    masters[ModuleID].active = 1;
    masters[ModuleID].module = MasterModule;
    masters[ModuleID].baud = BaudRate;
    return CPM_NoError;
}

uint16_t CPMotor_ShutdownMaster(uint8_t ModuleID)
{
    uint16_t err = FindMaster(ModuleID);
    if (err == CPM_NoError)
    {
        memset(&masters[ModuleID], 0, sizeof(Master));
    }
    return err;
}

uint16_t CPMotor_AddMotor(uint8_t ModuleID, uint8_t Node, uint16_t DelayTime, uint16_t ResTimeout, int32_t Motor_Manufacturer)
{
    Drive *d = NULL;
    uint16_t err = FindDrive(ModuleID, Node, &d);
    if (err == CPM_NoError)
    {
        return CPM_NodeExist;
    }
    if (d == NULL)
    {
        return err;
    }
    if (Motor_Manufacturer < 0 || Motor_Manufacturer > 4)
    {
        return CPMotor_ManufacturerNotSupport;
    }
    d->added = 1;
    d->manufacturer = (uint8_t)Motor_Manufacturer;
    return CPM_NoError;
}

uint16_t CPMotor_CloseMotor(uint8_t ModuleID, uint8_t Node)
{
    ON_DRIVE(FindDrive, memset(d, 0, sizeof(Drive)););
}

uint16_t CPMotor_InitMotor(uint8_t ModuleID, uint8_t Node, uint16_t PDOTimer)
{
    ON_DRIVE(FindDrive, d->ready = 1;);
}

//-------------------------------------------------------------------
// Servo power, status and alarms

uint16_t CPMotor_Servo_ON_OFF(uint8_t ModuleID, uint8_t Node, uint8_t ServoFlag)
{
    Drive *d;
    uint16_t err = FindDrive(ModuleID, Node, &d);
    if (err != CPM_NoError)
    {
        return err;
    }
    if (!d->ready || d->alarm)
    {
        return CPM_StatusErr;
    }
    d->servo = ServoFlag ? 1 : 0;
    return CPM_NoError;
}

uint16_t CPMotor_IsServoON(uint8_t ModuleID, uint8_t Node, uint8_t *IsServoON)
{
    ON_DRIVE(FindDrive, *IsServoON = d->servo;);
}

uint16_t CPMotor_Servo_Reset(uint8_t ModuleID, uint8_t Node, uint8_t ResetType)
{
    ON_DRIVE(FindDrive, d->alarm = 0; d->servo = 0; d->velocity = 0; d->torque = 0;);
}

uint16_t CPMotor_MotorStatus(uint8_t ModuleID, uint8_t Node, uint8_t *CurrMode, uint8_t *IsServoReady,
                             uint8_t *IsFault, uint8_t *IsWarning, uint8_t *IsDone, uint16_t *StatusWord)
{
    ON_DRIVE(FindDrive, *CurrMode = d->mode;
                        *IsServoReady = d->ready;
                        *IsFault = d->alarm ? 1 : 0;
                        *IsWarning = 0;
                        *IsDone = d->velocity == 0;
                        *StatusWord = StatusBits(d););
}

uint16_t CPMotor_ServoDOStatus(uint8_t ModuleID, uint8_t Node, uint32_t *DO_Status)
{
    ON_DRIVE(FindDrive, *DO_Status = d->ready | (uint32_t)d->servo << 1 | (d->velocity == 0 ? 0x4u : 0)
                                 | (d->alarm ? 0x8u : 0););
}

uint16_t CPMotor_ServoAlarm(uint8_t ModuleID, uint8_t Node, uint16_t *Alarm)
{
    ON_DRIVE(FindDrive, *Alarm = d->alarm;);
}

uint16_t CPMotor_ResetAlarm(uint8_t ModuleID, uint8_t Node)
{
    ON_DRIVE(FindDrive, d->alarm = 0;);
}

//-------------------------------------------------------------------
// Single-axis moves

uint16_t CPMotor_MotionStop(uint8_t ModuleID, uint8_t Node, uint32_t DecVal)
{
    ON_DRIVE(FindDrive, d->velocity = 0; d->torque = 0;);
}

uint16_t CPMotor_HM_HomeMove(uint8_t ModuleID, uint8_t Node, uint8_t HomeMethod, uint32_t MaxV, uint32_t FinalV, uint32_t Acceleration)
{
    ON_DRIVE(FindMoving, d->mode = 6; d->position = 0;);
}

uint16_t CPMotor_PP_CurrentPosition(uint8_t ModuleID, uint8_t Node, int32_t *PositionVal)
{
    ON_DRIVE(FindDrive, *PositionVal = d->position;);
}

uint16_t CPMotor_PP_MotionMove(uint8_t ModuleID, uint8_t Node, uint8_t IsChangeImmediately, uint8_t IsAbsolute,
                               int32_t TargetPosition, uint32_t AccVal, uint32_t Velocity, uint32_t DecVal)
{
    ON_DRIVE(FindMoving, d->mode = 1; Place(d, IsAbsolute, TargetPosition); d->profileVelocity = Velocity;);
}

uint16_t CPMotor_PP_SetVelocity(uint8_t ModuleID, uint8_t Node, uint32_t AccVal, uint32_t Velocity, uint32_t DecVal)
{
    ON_DRIVE(FindDrive, d->profileVelocity = Velocity;);
}

uint16_t CPMotor_PP_JOGMove(uint8_t ModuleID, uint8_t Node, int32_t JogPulse, uint32_t ACCVal, uint32_t JogVelocity, uint32_t DECVal)
{
    return CPMotor_PP_MotionMove(ModuleID, Node, 0, 0, JogPulse, ACCVal, JogVelocity, DECVal);
}

uint16_t CPMotor_PV_MotionMove(uint8_t ModuleID, uint8_t Node, uint32_t AccVal, int32_t TargetVelocity, uint32_t DecVal)
{
    ON_DRIVE(FindMoving, d->mode = 3; d->velocity = TargetVelocity;);
}

uint16_t CPMotor_PV_JOGMove(uint8_t ModuleID, uint8_t Node, uint32_t ACCVal, int32_t JogVelocity, uint32_t DECVal)
{
    return CPMotor_PV_MotionMove(ModuleID, Node, ACCVal, JogVelocity, DECVal);
}

uint16_t CPMotor_PV_CurrentVelocity(uint8_t ModuleID, uint8_t Node, int32_t *VelocityVal)
{
    ON_DRIVE(FindDrive, *VelocityVal = d->velocity;);
}

uint16_t CPMotor_TorqueLimit(uint8_t ModuleID, uint8_t Node, uint16_t TorqueLimit)
{
    ON_DRIVE(FindDrive, d->torqueLimit = TorqueLimit;);
}

uint16_t CPMotor_PT_MotionMove(uint8_t ModuleID, uint8_t Node, uint32_t TorqueSlope, int32_t TargetTorque)
{
    Drive *d;
    uint16_t err = FindMoving(ModuleID, Node, &d);
    if (err != CPM_NoError)
    {
        return err;
    }
    if (d->torqueLimit && (TargetTorque < 0 ? -(int64_t)TargetTorque : TargetTorque) > d->torqueLimit)
    {
        d->alarm = 0x8311;
        d->servo = 0;
        d->torque = 0;
        return CPM_MT_SetTorqueErr;
    }
    d->mode = 4;
    d->torque = TargetTorque;
    return CPM_NoError;
}

uint16_t CPMotor_PT_CurrentTorque(uint8_t ModuleID, uint8_t Node, int32_t *TorqueVal)
{
    ON_DRIVE(FindDrive, *TorqueVal = d->torque;);
}

uint16_t CPMotor_ClearPulse(uint8_t ModuleID, uint8_t Node, int32_t ZeroPosition)
{
    ON_DRIVE(FindDrive, d->position = ZeroPosition;);
}

//-------------------------------------------------------------------
// Synchronous moves and interpolation

uint16_t CPMotor_SYNCInitial(uint8_t ModuleID, uint8_t Node)
{
    ON_DRIVE(FindDrive, d->sync = 1; d->mode = 1;);
}

/* Velocities: one profile velocity a node, or NULL for MaxVelocity on all. */
static uint16_t SyncMove(uint8_t ModuleID, uint8_t NodeNum, const uint8_t *Node_IDs, const int32_t *TargetPositions,
                         const uint32_t *Velocities, uint32_t MaxVelocity, uint8_t IsAbsolute)
{
    uint16_t err = FindList(ModuleID, NodeNum, Node_IDs, 1, 1);
    for (int i = 0; err == CPM_NoError && i < NodeNum; i++)
    {
        Drive *d = ListedDrive(ModuleID, Node_IDs, i);
        Place(d, IsAbsolute, TargetPositions[i]);
        d->profileVelocity = Velocities ? Velocities[i] : MaxVelocity;
    }
    return err;
}

uint16_t CPMotor_SYNCMove_Ex(uint8_t ModuleID, uint8_t NodeNum, uint8_t *Node_IDs, int32_t *TargetPositions,
                             uint32_t MaxVelocity, uint8_t IsAbsolute)
{
    return SyncMove(ModuleID, NodeNum, Node_IDs, TargetPositions, NULL, MaxVelocity, IsAbsolute);
}

uint16_t CPMotor_SYNCMove(uint8_t ModuleID, uint8_t NodeNum, uint8_t *Node_IDs, int32_t *TargetPositions,
                          uint32_t *AccVals, uint32_t *Velocities, uint32_t *DecVals, uint8_t IsAbsolute)
{
    return SyncMove(ModuleID, NodeNum, Node_IDs, TargetPositions, Velocities, 0, IsAbsolute);
}

/* Velocity 0 for each listed node. */
static uint16_t StopList(uint8_t ModuleID, uint8_t NodeNum, const uint8_t *Node_IDs)
{
    uint16_t err = FindList(ModuleID, NodeNum, Node_IDs, 0, 0);
    for (int i = 0; err == CPM_NoError && i < NodeNum; i++)
    {
        ListedDrive(ModuleID, Node_IDs, i)->velocity = 0;
    }
    return err;
}

uint16_t CPMotor_SYNCStop(uint8_t ModuleID, uint8_t NodeNum, uint8_t *Node_IDs)
{
    return StopList(ModuleID, NodeNum, Node_IDs);
}

uint16_t CPMotor_IPInitial(uint8_t ModuleID, uint8_t Node)
{
    ON_DRIVE(FindDrive, d->mode = 7;);
}

/* StepNum rows of NodeNum positions; Rel_Abs NULL: all absolute. */
static uint16_t PathMove(uint8_t ModuleID, uint8_t NodeNum, const uint8_t *Node_IDs, const uint8_t *Rel_Abs,
                         int32_t StepNum, const int32_t *Node_PathSteps)
{
    uint16_t err = FindList(ModuleID, NodeNum, Node_IDs, 7, 1);
    for (int s = 0; err == CPM_NoError && s < StepNum; s++)
    {
        for (int i = 0; i < NodeNum; i++)
        {
            Place(ListedDrive(ModuleID, Node_IDs, i), Rel_Abs ? Rel_Abs[i] : 1, Node_PathSteps[s * NodeNum + i]);
        }
    }
    return err;
}

uint16_t CPMotor_IP_LineMove(uint8_t ModuleID, uint8_t NodeNum, uint8_t *Node_IDs, int32_t *Node_TargetPos, uint8_t *Rel_Abs,
                             uint32_t Velocity, uint32_t AccTime, uint32_t DecTime, uint8_t IsWaitForPreviousMoving)
{
    return PathMove(ModuleID, NodeNum, Node_IDs, Rel_Abs, 1, Node_TargetPos);
}

uint16_t CPMotor_IP_PathMove(uint8_t ModuleID, uint8_t NodeNum, uint8_t *Node_IDs, uint8_t *Rel_Abs, int32_t StepNum,
                             int32_t *Node_PathSteps, uint8_t IsWaitForPreviousMoving)
{
    return PathMove(ModuleID, NodeNum, Node_IDs, Rel_Abs, StepNum, Node_PathSteps);
}

uint16_t CPMotor_IP_Stop(uint8_t ModuleID, uint32_t DecTime)
{
    uint16_t err = FindMaster(ModuleID);
    for (int n = 0; err == CPM_NoError && n < 128; n++)
    {
        masters[ModuleID].drives[n].velocity = 0;
    }
    return err;
}

uint16_t CPMotor_HSIP_Initial(uint8_t ModuleID, uint8_t NodeNum, uint8_t *Node_IDs)
{
    uint16_t err = FindList(ModuleID, NodeNum, Node_IDs, 0, 0);
    for (int i = 0; err == CPM_NoError && i < NodeNum; i++)
    {
        ListedDrive(ModuleID, Node_IDs, i)->mode = 7;
    }
    return err;
}

uint16_t CPMotor_HSIP_PathMove(uint8_t ModuleID, uint8_t NodeNum, uint8_t *Node_IDs, int32_t StepNum, int32_t *Node_PathSteps)
{
    return PathMove(ModuleID, NodeNum, Node_IDs, NULL, StepNum, Node_PathSteps);
}

uint16_t CPMotor_HSIP_Stop(uint8_t ModuleID, uint8_t NodeNum, uint8_t *Node_IDs)
{
    return StopList(ModuleID, NodeNum, Node_IDs);
}

//-------------------------------------------------------------------
// Keypad parameters and user objects

/* The keypad parameter (ParamIndex, ParamSubIndex), or NULL when it was never set. */
static Param *FindParam(Drive *d, uint8_t ParamIndex, uint8_t ParamSubIndex)
{
    for (int i = 0; i < KEYPAD_PARAMS; i++)
    {
        if (d->params[i].len && d->params[i].index == ParamIndex && d->params[i].subIndex == ParamSubIndex)
        {
            return &d->params[i];
        }
    }
    return NULL;
}

uint16_t CPMotor_SetKeypad(uint8_t ModuleID, uint8_t Node, uint8_t ParamIndex, uint8_t ParamSubIndex, uint8_t DataLen, uint32_t SetParamData)
{
    Drive *d;
    uint16_t err = FindDrive(ModuleID, Node, &d);
    if (err != CPM_NoError)
    {
        return err;
    }
    if (DataLen != 1 && DataLen != 2 && DataLen != 4)
    {
        return CPM_MT_KeypadDataLenErr;
    }
    Param *p = FindParam(d, ParamIndex, ParamSubIndex);
    for (int i = 0; p == NULL && i < KEYPAD_PARAMS; i++)
    {
        p = d->params[i].len ? NULL : &d->params[i];
    }
    if (p == NULL)
    {
        return CPM_MT_SetParameterErr;
    }
    p->index = ParamIndex;
    p->subIndex = ParamSubIndex;
    p->len = DataLen;
    p->value = DataLen == 4 ? SetParamData : SetParamData & ((1u << (8 * DataLen)) - 1);
    return CPM_NoError;
}

uint16_t CPMotor_GetKeypad(uint8_t ModuleID, uint8_t Node, uint8_t ParamIndex, uint8_t ParamSubIndex, uint8_t *DataLen, uint32_t *SetParamData)
{
    Drive *d;
    uint16_t err = FindDrive(ModuleID, Node, &d);
    if (err != CPM_NoError)
    {
        return err;
    }
    Param *p = FindParam(d, ParamIndex, ParamSubIndex);
    if (p == NULL)
    {
        return CPM_MT_GetParameterErr;
    }
    *DataLen = p->len;
    *SetParamData = p->value;
    return CPM_NoError;
}

static uint16_t SetUserObject(int list, uint8_t ModuleID, uint8_t Node, uint8_t Obj_Num, const uint8_t *Obj_Len,
                              const uint16_t *Obj_Idx, const uint8_t *Obj_Subidx)
{
    Drive *d;
    uint8_t rows[8];
    int len = 0;
    uint16_t err = FindDrive(ModuleID, Node, &d);
    for (int i = 0; err == CPM_NoError && i < Obj_Num; i++)
    {
        int k = 0;
        while (k < 7 && objectIndex[k] != Obj_Idx[i])
        {
            k++;
        }
        if (k == 7 || objectLen[k] != Obj_Len[i] || Obj_Subidx[i] != 0)
        {
            return CPM_PDOEntryErr;
        }
        len += Obj_Len[i];
        if (len > 8)
        {
            return CPM_PDOLenErr;
        }
        rows[i] = (uint8_t)k;
    }
    if (err == CPM_NoError)
    {
        d->objNum[list] = Obj_Num;
        memcpy(d->objs[list], rows, Obj_Num);
    }
    return err;
}

static uint16_t GetUserData(int list, uint8_t ModuleID, uint8_t Node, uint8_t *DLen, uint8_t *RData)
{
    Drive *d;
    uint32_t values[7];
    uint16_t err = FindDrive(ModuleID, Node, &d);
    if (err != CPM_NoError)
    {
        return err;
    }
    if (d->objNum[list] == 0)
    {
        return CPM_DataEmpty;
    }
    Objects(d, values);
    *DLen = 0;
    for (int i = 0; i < d->objNum[list]; i++)
    {
        int k = d->objs[list][i];
        for (int b = 0; b < objectLen[k]; b++)
        {
            RData[(*DLen)++] = (uint8_t)(values[k] >> (8 * b));
        }
    }
    return CPM_NoError;
}

uint16_t CPMotor_SetUserObject_1(uint8_t ModuleID, uint8_t Node, uint8_t Obj_Num, uint8_t *Obj_Len, uint16_t *Obj_Idx, uint8_t *Obj_Subidx)
{
    return SetUserObject(0, ModuleID, Node, Obj_Num, Obj_Len, Obj_Idx, Obj_Subidx);
}

uint16_t CPMotor_SetUserObject_2(uint8_t ModuleID, uint8_t Node, uint8_t Obj_Num, uint8_t *Obj_Len, uint16_t *Obj_Idx, uint8_t *Obj_Subidx)
{
    return SetUserObject(1, ModuleID, Node, Obj_Num, Obj_Len, Obj_Idx, Obj_Subidx);
}

uint16_t CPMotor_GetUserData_1(uint8_t ModuleID, uint8_t Node, uint8_t *DLen, uint8_t *RData)
{
    return GetUserData(0, ModuleID, Node, DLen, RData);
}

uint16_t CPMotor_GetUserData_2(uint8_t ModuleID, uint8_t Node, uint8_t *DLen, uint8_t *RData)
{
    return GetUserData(1, ModuleID, Node, DLen, RData);
}
