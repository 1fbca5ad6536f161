# Regenerates the generated ../src/*.cs with protoc (libprotoc 27.x, e.g. from the Grpc.Tools NuGet package):
#   python3 generate.py PROTOC INCLUDE_DIR   (INCLUDE_DIR holds google/protobuf/wrappers.proto)
# The *.proto files here are the files imported by the descriptors embedded in ../src/*Reflection.cs and
# ../src/DynamicData.cs. Those descriptors are kept as they are; the message classes for them are generated
# from the embedded descriptors, without their reflection class. The package of the files here is replaced
# by the package of the embedded descriptors, which their type references require.
import base64, os, re, shutil, subprocess, sys, tempfile

here = os.path.dirname(os.path.abspath(__file__))
src = os.path.join(here, '..', 'src')
namespace = 'Landalia.MachineConfig.Model'
own = ['Basic', 'Options', 'Motor', 'Eko', 'LinearUnit', 'MotionModes', 'Machine', 'Controller', 'Supply',
       'DynamicTransformation', 'Components']
embedded = {'AxisReflection.cs': 'Axis', 'DriveReflection.cs': 'Drive',
            'MachinePropertiesReflection.cs': 'MachineProperties', 'DynamicData.cs': 'DynamicData'}
output = {'DynamicData': 'DynamicDataMessages'}  # ../src/DynamicData.cs is the embedded descriptor's file


def varint(n):
    out = b''
    while True:
        b, n = n & 0x7f, n >> 7
        if not n:
            return out + bytes([b])
        out += bytes([b | 0x80])


def read_varint(data, i):
    shift = value = 0
    while True:
        b = data[i]; i += 1
        value |= (b & 0x7f) << shift; shift += 7
        if b < 0x80:
            return value, i


def string_field(data, number):
    i = 0
    while i < len(data):
        key, i = read_varint(data, i)
        wire = key & 7
        if wire == 2:
            length, i = read_varint(data, i)
            if key >> 3 == number:
                return data[i:i + length].decode()
            i += length
        elif wire == 0:
            _, i = read_varint(data, i)
        else:
            i += 8 if wire == 1 else 4


def string_entry(number, text):
    raw = text.encode()
    return varint(number << 3 | 2) + varint(len(raw)) + raw


protoc, include = sys.argv[1], sys.argv[2]
tmp = tempfile.mkdtemp()
descriptor_set = b''
package = None
for name in embedded:
    text = open(os.path.join(src, name)).read()
    parts = re.search(r'FromBase64String\(\s*string\.Concat\((.*?)\)\);', text, re.S).group(1)
    data = base64.b64decode(''.join(re.findall(r'"([^"]*)"', parts)))
    package = string_field(data, 2)
    options = string_entry(37, namespace)  # FileOptions.csharp_namespace
    data += varint(8 << 3 | 2) + varint(len(options)) + options  # merged into FileDescriptorProto.options
    descriptor_set += varint(1 << 3 | 2) + varint(len(data)) + data
open(os.path.join(tmp, 'embedded.pb'), 'wb').write(descriptor_set)

proto_dir = os.path.join(tmp, 'proto'); os.mkdir(proto_dir)
gen_dir = os.path.join(tmp, 'gen'); os.mkdir(gen_dir)
for name in own:
    text = open(os.path.join(here, name + '.proto')).read()
    open(os.path.join(proto_dir, name + '.proto'), 'w').write(
        text.replace('package %s;' % namespace, 'package %s;' % package))
subprocess.check_call([protoc, '-I' + proto_dir, '-I' + include, '--descriptor_set_in=' + os.path.join(tmp, 'embedded.pb'),
                       '--csharp_out=' + gen_dir] + [n + '.proto' for n in own] + [n + '.proto' for n in embedded.values()])

# C# names of ControllerType values as its callers spell them (protoc would write Krc4Default, Krc4Sr, ...)
controller_types = {'Krc4Default': 'KRC4Default', 'Krc4Extended': 'KRC4Extended', 'Krc4Sr': 'KRC4SR', 'Krc4Ss': 'KRC4SS',
                    'Krc4Ss2': 'KRC4SS2', 'Krc4HeavyDuty': 'KRC4HeavyDuty', 'Krc5Micro': 'KRC5Micro', 'Krc5Default': 'KRC5Default'}
for name in own:
    text = open(os.path.join(gen_dir, name + '.cs')).read()
    if name == 'Controller':
        text = re.sub(r'\b(%s)\b(?= = \d)' % '|'.join(controller_types), lambda m: controller_types[m.group(1)], text)
    open(os.path.join(src, name + '.cs'), 'w').write(text)
for name in embedded.values():
    text = open(os.path.join(gen_dir, name + '.cs')).read()
    start = text.index('  /// <summary>Holder for reflection')
    end = text.index('\n  }\n', start) + len('\n  }\n')
    text = text[:start] + text[end:]
    if name == 'DynamicData':  # ../src/DynamicData.cs also holds the enum
        start = text.index('  #region Enums')
        end = text.index('  #endregion\n', start) + len('  #endregion\n')
        text = text[:start] + text[end:]
    open(os.path.join(src, output.get(name, name) + '.cs'), 'w').write(text)
shutil.rmtree(tmp)
